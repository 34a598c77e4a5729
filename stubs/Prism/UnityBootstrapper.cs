// Stands in for Prism 4's Microsoft.Practices.Prism.UnityExtensions.UnityBootstrapper, on Unity 5
// and CommonServiceLocator 2 (whose Unity adapter Unity 5 no longer ships).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Microsoft.Practices.Prism.UnityExtensions
{
	public abstract class UnityBootstrapper
	{
		private IModuleCatalog _moduleCatalog;
		private bool _isCatalogInitialized;

		public IUnityContainer Container { get; private set; }

		public DependencyObject Shell { get; set; }

		public void Run()
		{
			Container = new UnityContainer();
			_moduleCatalog = CreateModuleCatalog();
			ConfigureContainer();
			var locator = new UnityServiceLocatorAdapter(Container);
			ServiceLocator.SetLocatorProvider(() => locator);
			Shell = CreateShell();
			if (Shell != null)
				InitializeShell();
			InitializeModules();
		}

		protected abstract DependencyObject CreateShell();

		/// <summary>
		/// Defaults to the catalog read from the exe's config, whereas Prism 4's default is an
		/// empty ModuleCatalog.
		/// </summary>
		protected virtual IModuleCatalog CreateModuleCatalog() => new ConfigurationModuleCatalog();

		protected virtual void ConfigureContainer()
		{
			// Unity 5 registers the container itself.
			Container.RegisterInstance(_moduleCatalog);
			Container.RegisterType<IRegionManager, RegionManager>(new ContainerControlledLifetimeManager());
		}

		protected virtual void InitializeShell()
		{
		}

		/// <summary>
		/// Creates each module not yet initialized through the container and initializes it.
		/// </summary>
		protected virtual void InitializeModules()
		{
			if (!_isCatalogInitialized)
			{
				_moduleCatalog.Initialize();
				_isCatalogInitialized = true;
			}
			foreach (var module in _moduleCatalog.Modules.Where(m => !m.IsInitialized))
			{
				((IModule)Container.Resolve(module.ModuleType)).Initialize();
				module.IsInitialized = true;
			}
		}

		private class UnityServiceLocatorAdapter : ServiceLocatorImplBase
		{
			private readonly IUnityContainer _container;

			public UnityServiceLocatorAdapter(IUnityContainer container)
			{
				_container = container;
			}

			protected override object DoGetInstance(Type serviceType, string key) => _container.Resolve(serviceType, key);

			protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => _container.ResolveAll(serviceType);
		}
	}
}

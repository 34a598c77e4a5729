// Stands in for Prism 4's Microsoft.Practices.Prism.Modularity: modules and the catalogs that find them.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Microsoft.Practices.Prism.Modularity
{
	public interface IModule
	{
		void Initialize();
	}

	public class ModuleInfo
	{
		public ModuleInfo(Type moduleType)
		{
			ModuleType = moduleType;
		}

		public Type ModuleType { get; }

		public bool IsInitialized { get; set; }
	}

	public interface IModuleCatalog
	{
		IEnumerable<ModuleInfo> Modules { get; }

		void Initialize();
	}

	/// <summary>
	/// The IModule types of every assembly in ModulePath; a missing folder holds none.
	/// </summary>
	public class DirectoryModuleCatalog : IModuleCatalog
	{
		private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

		public string ModulePath { get; set; }

		public IEnumerable<ModuleInfo> Modules => _modules;

		public void Initialize()
		{
			if (!Directory.Exists(ModulePath))
				return;
			foreach (var file in Directory.GetFiles(ModulePath, "*.dll"))
				_modules.AddRange(Assembly.LoadFrom(file).GetExportedTypes()
					.Where(t => typeof(IModule).IsAssignableFrom(t) && !t.IsAbstract)
					.Select(t => new ModuleInfo(t)));
		}
	}

	/// <summary>
	/// Modules named in the exe's config: a "modules" section of type
	/// System.Configuration.NameValueSectionHandler, each value an assembly-qualified module type.
	/// </summary>
	public class ConfigurationModuleCatalog : IModuleCatalog
	{
		private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

		public IEnumerable<ModuleInfo> Modules => _modules;

		public void Initialize()
		{
			if (ConfigurationManager.GetSection("modules") is NameValueCollection modules)
				foreach (string name in modules)
					_modules.Add(new ModuleInfo(Type.GetType(modules[name], true)));
		}
	}
}

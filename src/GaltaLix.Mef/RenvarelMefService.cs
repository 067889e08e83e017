using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;

namespace GaltaLix.Mef
{
	/// <summary>
	/// Place on a class or interface to mark it as a Design Time Export
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = false)]
	public class DesignTimeExport : Attribute
	{
	}

	/// <summary>
	/// Place on a class or interface to mark it, and all inheriting classes
	/// as Design Time Exports
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = true)]
	public class InheritedDesignTimeExport : DesignTimeExport
	{
	}

	/// <summary>
	/// MEF Container Manager.
	/// Allows for dynamic Loading and Unloading of Assemblies,
	/// and compositionof parts in the running code
	/// </summary>
	public class RenvarelMefService
	{
		#region Private Fields

		private readonly object LockObject = new object();

		private readonly AggregateCatalog Catalog = new AggregateCatalog();
		private readonly CompositionContainer Container;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a RenvarelMefService configured to use the specified
		/// Export Providers
		/// </summary>
		/// <param name="catalogs">The Export Providers to Load</param>
		public RenvarelMefService(IEnumerable<ComposablePartCatalog> catalogs)
			: this(catalogs.ToArray())
		{
		}

		/// <summary>
		/// Creates a RenvarelMefService configured to use the specified
		/// Export Providers
		/// </summary>
		/// <param name="catalogs">The Export Providers to Load</param>
		public RenvarelMefService(params ComposablePartCatalog[] catalogs)
		{
			// The container watches the aggregate catalog, so catalogs added or removed later
			// change what it can resolve without rebuilding it.
			Container = new CompositionContainer(Catalog);
			this.Load(catalogs);
		}

		#endregion

		#region Public Methods


		/// <summary>
		/// Removes all Export Providers from the current service
		/// </summary>
		public void Clear()
		{
			// Removing every catalog takes all exports out of the container at once.
			lock (LockObject)
			{
				if (Catalog.Catalogs.Any())
				{
					Catalog.Catalogs.Clear();
				}
			}
		}

		/// <summary>
		/// Adds the specified Export Provider to the current service
		/// </summary>
		/// <param name="catalogs">Export Providers to Add</param>
		public void Load(params ComposablePartCatalog[] catalogs)
		{
			lock (LockObject)
			{
				if (catalogs != null)
				{
					// Each catalog goes through the single-catalog overload, so nested aggregates
					// are flattened and duplicates are filtered one by one.
					catalogs.ToList().ForEach(Load);
				}
			}
		}

		#endregion

		#region Helper Private Methods

		private void Load(ComposablePartCatalog catalog)
		{
			// The lock is re-entrant for the same thread, so the nested calls from the public
			// overload and from aggregate recursion do not block.
			lock (LockObject)
			{
				if (catalog is DirectoryCatalog)
				{
					var directory = (catalog as DirectoryCatalog).FullPath;
					var pattern = (catalog as DirectoryCatalog).SearchPattern;

					// Directory catalogs count as duplicates when path and search pattern match
					// ignoring case, so "C:\Plugins" with "*.dll" is skipped if "c:\plugins" with
					// "*.DLL" is already loaded.
					if (!Catalog.Catalogs.OfType<DirectoryCatalog>().Any(c => c.FullPath.Equals(directory, StringComparison.InvariantCultureIgnoreCase) &&
							c.SearchPattern.Equals(pattern, StringComparison.InvariantCultureIgnoreCase)))
					{
						Catalog.Catalogs.Add(catalog);
					}
				}
				else if (catalog is AssemblyCatalog)
				{
					var assembly = (catalog as AssemblyCatalog).Assembly;

					// Assembly catalogs are deduplicated by the loaded assembly they wrap, not by
					// file path.
					if (!Catalog.Catalogs.OfType<AssemblyCatalog>().Any(c => c.Assembly.Equals(assembly)))
					{
						Catalog.Catalogs.Add(catalog);
					}
				}
				else if (catalog is TypeCatalog)
				{
					var parts = (catalog as TypeCatalog).Parts;

					// A type catalog is added only if at least one of its parts is not already in
					// a type catalog; parts are compared by reference, so an equal part from a new
					// catalog instance still counts as new.
					if (!parts.All(p => Catalog.Catalogs.OfType<TypeCatalog>().Any(c => c.Parts.Any(p2 => p2 == p))))
					{
						Catalog.Catalogs.Add(catalog);
					}
				}
				else if (catalog is AggregateCatalog)
				{
					(catalog as AggregateCatalog).Catalogs.ToList().ForEach(Load);
				}
			}
		}

		#endregion

		#region Resolution and Composition Methods

		/// <summary>
		/// Returns the single instance of a type/interface specified.
		/// </summary>
		/// <typeparam name="TExport">The type of the instance to return</typeparam>
		/// <returns>An instances of TExport</returns>
		public TExport Resolve<TExport>()
		{
			var lst = Container.GetExports<TExport>().ToList();
			// Zero or several exports both fail, so callers get exactly one implementation or an
			// exception.
			if (lst.Count == 1)
			{
				Container.ComposeParts(lst);
				return lst.First().Value;
			}
			else
			{
				var message = string.Format("Error Resolving Component Type {0}.  A Single Item was Expected. {1} Items Found.", typeof (TExport), lst.Count);
				System.Diagnostics.Debug.Assert(false, message);
				throw new Exception(message);
			}
		}

		/// <summary>
		/// Decomposes services (decorated as Imports) into an existing item.
		/// </summary>
		/// <param name="root">The item on which to decompose</param>
		public void ComposeParts(object root)
		{
			Container.ComposeParts(root);
		}
		#endregion
	}
}

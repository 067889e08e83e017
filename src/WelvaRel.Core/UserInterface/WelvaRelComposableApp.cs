/*
 * Abstract application base that builds a MEF catalog from the executing assembly and the
 * assemblies holding the file-management engine, the indexer-communication engine and the async
 * application methods, for subclasses to compose parts from.
 */
using System.ComponentModel.Composition.Hosting;

namespace WelvaRel.Core.UserInterface
{
    public abstract class WelvaRelComposableApp : GaltaLix.Wpf.RenvarelApp
    {
        protected AggregateCatalog GetCatalogs()
        {
            return new AggregateCatalog
            {
                Catalogs =
                {
                    new AssemblyCatalog(System.Reflection.Assembly.GetExecutingAssembly()),
                    new AssemblyCatalog(typeof(WelvaRel.Modules.FileManagement.Engine.IEngine).Assembly),
                    new AssemblyCatalog(typeof(WelvaRel.Modules.IndexerCommunication.Engine.IEngine).Assembly),
                    new AssemblyCatalog(typeof(WelvaRel.Application.AsyncMethods.FileManagementCommunication.NewProjectMethod).Assembly)
                }
            };
        }
    }
}

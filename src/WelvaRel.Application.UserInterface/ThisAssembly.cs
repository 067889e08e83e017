#pragma warning disable 1591
#pragma warning disable 1573

namespace WelvaRel {
    internal sealed class ThisAssembly {
        
        /// <summary>
        /// Copyright © . All rights reserved.
        /// </summary>
        internal const string AssemblyCopyright = "Copyright © . All rights reserved.";
        
        /// <summary>
        /// The private constructor stops instances being created, so the class is used only through
        /// its constant.
        /// </summary>
        private ThisAssembly() {
        }
    }
}
#pragma warning restore 1591

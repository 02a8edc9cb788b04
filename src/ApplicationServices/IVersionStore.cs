using System.Collections.Generic;
using Ixdalin.OSSSO.Configurator.Models;


namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    /// <summary>
    /// Container class for version numbers.
    /// </summary>
    public interface IVersionStore
    {
        /// <summary>
        /// Updates or adds a version for a given component.
        /// </summary>
        /// <param name="version">The new version of the component.</param>
        void UpdateVersion(VersionDocument version);

        /// <summary>
        /// Returns all versions currently known.
        /// </summary>
        /// <returns>All versions.</returns>
        IReadOnlyList<VersionDocument> GetAll();
    }
}

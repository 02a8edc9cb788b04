/*
 * Stands in for the version store with one fixed product document. Updates are ignored, so GetAll
 * and GetProductInformation always return that same single instance.
 */
using System.Collections.Generic;
using Ixdalin.OSSSO.Configurator.Models;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    internal class VersionStoreMock : IVersionStore, IProductInfoProvider
    {
        private readonly VersionDocument _productVersionDocument;

        public VersionStoreMock()
        {
            _productVersionDocument = new VersionDocument("RootSystem", "Local Development System", string.Empty, "1.0.0", "1.0.0");
        }

        /// <summary>
        /// Discards the input, so the listed versions never change.
        /// </summary>
        public void UpdateVersion(VersionDocument version)
        {}

        public IReadOnlyList<VersionDocument> GetAll()
        {
            return new[] { _productVersionDocument };
        }

        public VersionDocument GetProductInformation()
        {
            return _productVersionDocument;
        }
    }
}

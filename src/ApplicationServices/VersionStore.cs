/*
 * Keeps the latest version document for each component id in memory and serves the product's own
 * entry from that same store. Every read and write takes one lock, so calls from different threads
 * never interleave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixdalin.OSSSO.Configurator.Models;
using Microsoft.Extensions.Logging;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    internal class VersionStore : IVersionStore, IProductInfoProvider
    {
        private readonly ILogger<VersionStore> _logger;
        private readonly IDictionary<string, VersionDocument> _repository;
        private readonly object _sync = new object();

        public VersionStore(ILogger<VersionStore> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _repository = new Dictionary<string, VersionDocument>();
        }

        public void UpdateVersion(VersionDocument version)
        {
            lock (_sync)
            {
                _logger.LogDebug("Updating version document for id: {0}", version.Id);
                // Assigning through the indexer replaces any entry with the same id instead of
                // throwing on a duplicate.
                _repository[version.Id] = version;
            }
        }

        public IReadOnlyList<VersionDocument> GetAll()
        {
            lock (_sync)
            {
                _logger.LogDebug("Provide all version documents [# {0} in repository]", _repository.Count);
                // Copies the values while still holding the lock, so callers get a snapshot that
                // later updates cannot change.
                return _repository.Values.ToList().AsReadOnly();
            }
        }

        public VersionDocument GetProductInformation()
        {
            // Single throws if no entry has this id, for example before any update for it has
            // arrived.
            return GetAll().Single(x => x.Id == "AccessManagementSystem");
        }
    }
}

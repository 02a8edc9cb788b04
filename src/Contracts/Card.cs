using System;
using Ixdalin.MessageBroker.Contracts.Enums;

namespace Ixdalin.OSSSO.Configurator.Contracts
{
    /// <summary>
    /// A card with its state.
    /// </summary>
    public class Card
    {
        /// <summary>
        /// Gets or sets the code data of the card.
        /// </summary>
        public string CodeData { get; set; }

        /// <summary>
        /// Gets or sets the state of the card.
        /// </summary>
        public CardState CardState { get; set; }

        /// <summary>
        /// Gets or sets the start of the validity.
        /// </summary>
        public DateTime? ValidFrom { get; set; }

        /// <summary>
        /// Gets or sets the end of the validity.
        /// </summary>
        public DateTime? ValidUntil { get; set; }
    }
}

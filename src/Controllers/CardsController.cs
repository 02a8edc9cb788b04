using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

using Ixdalin.OSSSO.Configurator.ApplicationServices;
using Ixdalin.OSSSO.Configurator.Contracts;
using Ixdalin.OSSSO.Configurator.Security;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Swashbuckle.AspNetCore.Annotations;

namespace Ixdalin.OSSSO.Configurator.Controllers
{
    /// <summary>
    /// CardController for validation cards provided by MasterConfiguration.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = ConfiguratorApiPolicies.CanUseConfigurator)]
    public class CardsController : ControllerBase
    {
        /// <summary>
        /// The code data is taken from a single path segment, so the value must fit in one segment.
        /// According to the operation description, a missing or rejected card is reported in the
        /// CardState field, for example UnknownCard or BlackListedCard, rather than as an error
        /// status. Callers must therefore check CardState before trusting ValidFrom or ValidUntil.
        /// Changes to the states returned by the service must also update the table in the
        /// description.
        /// </summary>
        private readonly ICardsAppService _cardAppService;

        /// <summary>
        /// Initializes a new instance of the CardsController class.
        /// </summary>
        /// <param name="cardAppService">
        /// The card service for getting information about a card by its code data.
        /// </param>
        public CardsController(ICardsAppService cardAppService)
        {
            // Rejects null so the lookup can call the service without checks.
            _cardAppService = cardAppService ?? throw new ArgumentNullException(nameof(cardAppService));
        }

        /// <summary>
        /// Retrieve information about a card with its code data.
        /// </summary>
        /// <param name="codeData">
        /// Assign this parameter with the code data of the card that should be retrieved.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Information about the card with the corresponding code data.
        /// </returns>
        [HttpGet("{codeData}")]
        [ProducesAttribute("application/json", Type=typeof(Card))]
        [SwaggerOperation(Tags = new[] { "Cards" }, OperationId = "Cards_Get", Description = "\r\n" +
            "The call returns in field cardState one of the following states:\r\n" +
            "\r\n" +
            "| CardState | Remarks |\r\n" +
            "| ------- | -------- |\r\n" +
            "| __ValidCard__ | The card meets all conditions |\r\n" +
            "| __UnknownCard__ | The card was not found in the database |\r\n" +
            "| __DeletedCard__ | The card was found in the database, but it is marked as deleted. |\r\n" +
            "| __InvalidCard__ | The card was found in the database, but at least one of the ACPERSONS.STATUS and CARDS.STATUS fields is not equal to 1. |\r\n" +
            "| __BlackListedCard__ | The card is on the black list. In database table BLACKLIST there is an entry in fields CODEDATA or CODEDATA2 which corresponds to field CARDS.CODEDATA or CARDS.CODEDATA2. |\r\n" +
            "| __InvalidCardType__ | The card does not match the searched type. Currently only MifareDESFire cards are supported. |\r\n" +
            "| __InvalidCardUsageType__ | The card exists, but it is not a person card. |\r\n" +
            "| __InvalidDateTimeFrame__ | The card is not authorized at the time of query. The intervals CARDS.VALIDFROM/CARDS.VALIDUNTIL and ACPERSONS.AUTHFROM/ACPERSONS are used as criteria, see also OssSoCardResponse ValidFrom/ValidUntil |\r\n" +
            "| __UnknownCredentialHolder__ | No person could be assigned to the card. |\r\n" +
            "| __CredentialHolderLocked__ | The person assigned to the card is locked. |\r\n" +
            "| __InvalidCredentialHolderClass__ | The person assigned to the card belongs to the wrong person class (e.g. guard). |\r\n" +
            " ")]
        public Task<Card> GetCardByCodeData(string codeData, CancellationToken cancellationToken)
            => _cardAppService.GetCardByCodeDataAsync(codeData, cancellationToken);
    }
}

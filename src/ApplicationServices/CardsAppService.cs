/*
 * Looks up a single card by its code data, sending a card request through a MassTransit request
 * client and mapping the first card of the reply from OssSoCard to the Card contract with
 * AutoMapper.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Cards;
using Ixdalin.OSSSO.Configurator.Contracts;
using MassTransit;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    public class CardsAppService : ICardsAppService
    {
        private readonly IRequestClient<IOssSoCardsRequest> _getCardRequestClient;
        private readonly IMapper _mapper;

        public CardsAppService(IRequestClient<IOssSoCardsRequest> getCardRequestClient, IMapper mapper)
        {
            _getCardRequestClient = getCardRequestClient ?? throw new ArgumentNullException(nameof(getCardRequestClient));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public async Task<Card> GetCardByCodeDataAsync(string codeData, CancellationToken cancellationToken)
        {
            var request = new GetCardRequest
            {
                CodeData = codeData
            };

            var response = await _getCardRequestClient.GetResponse<IOssSoCardsResponse>(request, cancellationToken);
            // The null-conditional chain yields null when the reply, its message or its card list
            // is missing or empty, and that null is what reaches the mapper.
            var cardPayload = response?.Message?.Cards?.FirstOrDefault();
            return _mapper.Map<OssSoCard, Card>(cardPayload);
        }

        /// <summary>
        /// The request is fixed to the Ace card type and the ACE domain id; only CodeData varies,
        /// annotated as required and at most 16 characters.
        /// </summary>
        private class GetCardRequest : IOssSoCardsRequest
        {
            [Required]
            [StringLength(16)]
            public string CodeData { get; set; }
            public Ixdalin.MessageBroker.Contracts.Enums.CardType CardType => Ixdalin.MessageBroker.Contracts.Enums.CardType.Ace;
            public string DomainId => "ACE";
        }
    }
}

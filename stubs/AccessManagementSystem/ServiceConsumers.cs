// Stand-in for the Access Management System (AMS): its OSS-SO service's card lookup, XML import and licence source.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Ixdalin.MessageBroker.Contracts.Enums;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Cards;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Import;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Licenses;
using MassTransit;

namespace AccessManagementSystem
{
    /// <summary>Looks a card up in the card data file and computes its state.</summary>
    public class CardsConsumer : IConsumer<IOssSoCardsRequest>
    {
        private readonly AmsSettings _settings;

        public CardsConsumer(AmsSettings settings)
        {
            _settings = settings;
        }

        public Task Consume(ConsumeContext<IOssSoCardsRequest> context)
        {
            var records = JsonSerializer.Deserialize<CardRecord[]>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, _settings.CardsFile)));
            var record = records.FirstOrDefault(r => r.CodeData == context.Message.CodeData);
            var card = new OssSoCard { CodeData = context.Message.CodeData, CardState = CardState.UnknownCard };
            if (record != null)
            {
                var now = DateTime.Now;
                card.ValidFrom = record.ValidFrom;
                card.ValidUntil = record.ValidUntil;
                card.CardState = record.Deleted ? CardState.DeletedCard
                    : record.BlackListed ? CardState.BlackListedCard
                    : now < record.ValidFrom || now > record.ValidUntil ? CardState.InvalidDateTimeFrame
                    : CardState.ValidCard;
            }

            return context.RespondAsync<IOssSoCardsResponse>(new { Cards = new[] { card } });
        }

        private class CardRecord
        {
            public string CodeData { get; set; }

            public bool Deleted { get; set; }

            public bool BlackListed { get; set; }

            public DateTime? ValidFrom { get; set; }

            public DateTime? ValidUntil { get; set; }
        }
    }

    /// <summary>
    /// Imports doors and door groups from XML:
    /// &lt;Import&gt;&lt;Door Name="..." SiteId="..."/&gt;&lt;DoorGroup Name="..."&gt;&lt;Door Name="..."/&gt;&lt;/DoorGroup&gt;&lt;/Import&gt;.
    /// A group names its doors, imported or already there. A door's SiteId, where given, names a site that is there.
    /// Each fault becomes an import error with its line.
    /// </summary>
    public class ImportConsumer : IConsumer<IImportRequest>
    {
        private readonly OssSoData _data;

        public ImportConsumer(OssSoData data)
        {
            _data = data;
        }

        public Task Consume(ConsumeContext<IImportRequest> context)
        {
            var errors = new List<ImportError>();
            var doors = new List<Door>();
            var doorGroups = new List<DoorGroup>();
            try
            {
                using var reader = new StreamReader(new MemoryStream(context.Message.RawXmlContent));
                var root = XDocument.Parse(reader.ReadToEnd(), LoadOptions.SetLineInfo).Root;
                lock (_data.Sync)
                {
                    foreach (var element in root.Elements("Door").Where(e => Named(e, errors)))
                    {
                        var siteIdText = (string)element.Attribute("SiteId");
                        var isGuid = Guid.TryParse(siteIdText, out var siteId);
                        var door = new Door { Id = Guid.NewGuid(), Name = (string)element.Attribute("Name"), SiteId = siteId };
                        var missing = siteIdText == null ? null : isGuid ? _data.MissingReference(door) : $"There is no site with id {siteIdText}.";
                        if (missing != null)
                        {
                            errors.Add(new ImportError { LineNumber = ((IXmlLineInfo)element).LineNumber, Message = missing });
                            continue;
                        }

                        doors.Add(door);
                        _data.Doors[door.Id] = door;
                    }

                    foreach (var element in root.Elements("DoorGroup").Where(e => Named(e, errors)))
                    {
                        var doorIds = element.Elements("Door").Where(e => Named(e, errors)).Select(e => DoorId(e, errors)).Where(id => id != null);
                        var doorGroup = new DoorGroup { Id = Guid.NewGuid(), Name = (string)element.Attribute("Name"), DoorIds = doorIds.Select(id => id.Value).ToList() };
                        doorGroups.Add(doorGroup);
                        _data.DoorGroups[doorGroup.Id] = doorGroup;
                    }
                }
            }
            catch (XmlException exception)
            {
                errors.Add(new ImportError { LineNumber = exception.LineNumber, Message = exception.Message });
            }

            return context.RespondAsync<IImportResponse>(new { Errors = errors, Doors = doors, DoorGroups = doorGroups });
        }

        private static bool Named(XElement element, List<ImportError> errors)
        {
            if (!string.IsNullOrWhiteSpace((string)element.Attribute("Name")))
            {
                return true;
            }

            errors.Add(new ImportError { LineNumber = ((IXmlLineInfo)element).LineNumber, Message = $"The element {element.Name} has no name." });
            return false;
        }

        private Guid? DoorId(XElement element, List<ImportError> errors)
        {
            var door = _data.Doors.Values.FirstOrDefault(d => d.Name == (string)element.Attribute("Name"));
            if (door == null)
            {
                errors.Add(new ImportError { LineNumber = ((IXmlLineInfo)element).LineNumber, Message = $"There is no door named {(string)element.Attribute("Name")}." });
            }

            return door?.Id;
        }
    }

    /// <summary>Stands in for a licence source, so it always refuses: no doors are licensed.</summary>
    public class LicenseConsumer : IConsumer<IOssSoLicenseRequest>
    {
        public Task Consume(ConsumeContext<IOssSoLicenseRequest> context)
        {
            return context.RespondAsync<IOssSoLicenseResponse>(new { LicenseValues = new OssSoLicenseValues { LicensedDoors = 0 } });
        }
    }
}

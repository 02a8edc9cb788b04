/*
 * Tests the card lookup, XML import and licence endpoints through the HTTP client. One import test
 * instead calls ImportController directly, using a stream that hands out at most 16 bytes per
 * read. Import results are checked twice: in the returned ImportResult and through the door and
 * door-group lists stored by the service.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.MessageBroker.Contracts.Enums;
using Ixdalin.OSSSO.Configurator.ApplicationServices;
using Ixdalin.OSSSO.Configurator.Contracts;
using Ixdalin.OSSSO.Configurator.Controllers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Ixdalin.OSSSO.Configurator.Tests
{
    [Collection(AmsCollection.Name)]
    public class ServiceTests
    {
        private readonly AmsFixture _fixture;

        public ServiceTests(AmsFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task Card_lookup_answers_the_card_of_the_code_data_with_its_state_and_validity()
        {
            using var client = await _fixture.ClientAsync();

            // Reads with the fixture's own serializer options instead of the defaults, unlike the
            // other calls in this file.
            var card = await client.GetFromJsonAsync<Card>("api/cards/0000000000000004", AmsFixture.Json);

            Assert.Equal("0000000000000004", card.CodeData);
            Assert.Equal(CardState.InvalidDateTimeFrame, card.CardState);
            Assert.Equal(new DateTime(2020, 1, 1), card.ValidFrom);
            Assert.Equal(new DateTime(2021, 1, 1), card.ValidUntil);
        }

        [Fact]
        public async Task Import_answers_the_imported_doors_and_door_groups_and_stores_them()
        {
            using var client = await _fixture.ClientAsync();
            var door = $"Door {Guid.NewGuid():N}";
            // The XML has a named door, a group that refers to that door by name, and a nameless
            // Door on its sixth line. The nameless door becomes the one error, while the rest
            // imports.
            var xml = $"<Import>\n  <Door Name=\"{door}\" />\n  <DoorGroup Name=\"Group of {door}\">\n    <Door Name=\"{door}\" />\n  </DoorGroup>\n  <Door />\n</Import>";
            using var form = new MultipartFormDataContent { { new ByteArrayContent(Encoding.UTF8.GetBytes(xml)), "files", "import.xml" } };

            var response = await client.PostAsync("api/import", form);

            var result = await response.EnsureSuccessStatusCode().Content.ReadFromJsonAsync<ImportResult>();
            Assert.Equal(door, Assert.Single(result.Doors).Name);
            // The group's only door id equals the imported door's id, so the nested Door element
            // is linked to the same door and does not create a second one.
            Assert.Equal(result.Doors[0].Id, Assert.Single(Assert.Single(result.DoorGroups).DoorIds));
            Assert.Equal(6, Assert.Single(result.Errors).LineNumber);
            Assert.Contains(await client.GetFromJsonAsync<JsonArray>("api/doors"), item => item["name"].ToString() == door);
            Assert.Contains(await client.GetFromJsonAsync<JsonArray>("api/doorgroups"), item => item["name"].ToString() == $"Group of {door}");
        }

        [Fact]
        public async Task Import_reads_the_whole_file_from_a_stream_that_gives_it_in_parts()
        {
            var door = $"Door {Guid.NewGuid():N}";
            using var stream = new StreamInParts(Encoding.UTF8.GetBytes($"<Import>\n  <Door Name=\"{door}\" />\n</Import>"));
            // The controller is built by hand so it can receive the custom stream; the import
            // service comes from the running configurator's services.
            var controller = new ImportController(_fixture.Configurator.Services.GetRequiredService<IImportAppService>());

            // The form file covers the whole stream, and no cancellation is requested.
            var response = await controller.Import(new FormFileCollection { new FormFile(stream, 0, stream.Length, "files", "import.xml") }, default);

            var result = Assert.IsType<ImportResult>(Assert.IsType<OkObjectResult>(response).Value);
            Assert.Empty(result.Errors);
            Assert.Equal(door, Assert.Single(result.Doors).Name);
        }

        [Fact]
        public async Task Import_without_a_file_answers_400()
        {
            using var client = await _fixture.ClientAsync();
            // The form holds only a plain text field and no file part.
            using var form = new MultipartFormDataContent { { new StringContent("no file"), "note" } };

            var response = await client.PostAsync("api/import", form);

            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Equal("There is no file provided to import!", await response.Content.ReadFromJsonAsync<string>());
        }

        [Fact]
        public async Task Licence_values_answer_what_the_licence_source_refuses()
        {
            using var client = await _fixture.ClientAsync();

            var licenseValues = await client.GetFromJsonAsync<LicenseValues>("api/license");

            // Expects zero licensed doors from the licence source the fixture provides.
            Assert.Equal(0, licenseValues.LicensedDoors);
        }

        /// <summary>
        /// Overrides only the Memory-based ReadAsync and caps each call at 16 bytes. For example, a
        /// 60-byte file arrives as reads of 16, 16, 16 and 12 bytes, then 0. A reader that expects
        /// one call to fill its buffer would see a cut-off file.
        /// </summary>
        private class StreamInParts : MemoryStream
        {
            public StreamInParts(byte[] content)
                : base(content)
            {
            }

            public override ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default) =>
                base.ReadAsync(buffer[..Math.Min(buffer.Length, 16)], cancellationToken);
        }
    }
}

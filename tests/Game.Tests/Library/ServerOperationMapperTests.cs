/*
 * Checks how request, response and DTO classes map to the byte-keyed parameter dictionaries the
 * protocol carries. It covers round trips, optional versus required codes and nested arrays, and
 * it checks that errors name the offending code.
 */
using System;
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using Xunit;

namespace Game.Tests.Library
{
    public class ServerOperationMapperTests
    {
        [Fact]
        public void RequestAndResponseTravelAsParameterDictionaries()
        {
            var parameters = new SellItemRequest(77L).ToDictionary();
            // ToDictionary stores the item id under 185, the key SellItemResponse reads back.
            Assert.Equal(77L, parameters[185]);

            var response = new SellItemResponse(parameters);
            Assert.Equal(77L, response.ItemId);
        }

        [Fact]
        public void OptionalCodesMayBeAbsentButRequiredOnesMayNot()
        {
            var response = new AuthenticateResponse(new Dictionary<byte, object> { { 223, 5 } });
            Assert.Equal(5, response.QueuePosition);
            Assert.Null(response.Secret);
            Assert.Null(response.IsCastleOff);

            // Without 223 the constructor throws, naming that code in its message.
            var error = Assert.Throws<Exception>(() => new AuthenticateResponse(new Dictionary<byte, object> { { 221, "s" } }));
            Assert.Contains("Code = 223", error.Message);
        }

        [Fact]
        public void ArraysBecomeListsOfDictionariesAndWrongTypesNameTheCode()
        {
            var quest = new Dictionary<byte, object> { { 1, 2 } };
            var dto = new ChangePropertiesDTO(new Dictionary<byte, object> { { 120, new object[] { quest } }, { 100, 30 } });
            // The array's dictionary lands in CreatedQuests as the same instance.
            Assert.Same(quest, dto.CreatedQuests[0]);
            Assert.Equal(30, dto.ChangeGold);
            Assert.Null(dto.ChangeCrystal);

            var error = Assert.Throws<Exception>(() => new SellItemResponse(new Dictionary<byte, object> { { 185, "not a number" } }));
            // A string where 185 needs a number throws, naming the code.
            Assert.Contains("code = 185", error.Message);
        }
    }
}

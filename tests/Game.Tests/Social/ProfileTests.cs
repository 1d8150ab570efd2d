/*
 * Profiles and rating pages are tested against server accounts whose ratings and reputation are
 * set before Play. UIProfile keeps each fetched profile in a private static cache keyed by player
 * id. The test reaches that cache by reflection and moves a stored entry's time back, to show a
 * second request goes out once the entry is older than twenty minutes. The rating test reads the
 * rows of a rating's first page in rank order.
 */
using System.Collections.Generic;
using System.Reflection;
using Epic.DataCommon.Types;
using Game.Tests.Network;
using UnityEngine;
using Xunit;

namespace Game.Tests.Social
{
    /// <summary>
    /// P29 and P28: a player's profile with his stats, kept for 20 minutes; the ratings, opened from one's
    /// own profile, a page of the best players in one of them.
    /// </summary>
    public class ProfileTests : SocialTest
    {
        [Fact]
        public void ProfileShowsThePlayersStatsAndIsAskedForAgainAfterTwentyMinutes()
        {
            OtherPlayer merlin = Other("Merlin");
            Accounts[merlin.Id].Ratings[(int)RatingType.MobKillers] = 31;
            Accounts[merlin.Id].Ratings[(int)RatingType.BossKillers] = 4;
            Accounts[merlin.Id].Reputation = 120;
            Play();

            UIProfile profile = Profile(merlin.Id);
            Assert.Equal("31", profile.mobLabel.text);
            Assert.Equal("4", profile.bossLabel.text);
            Assert.Equal("120", profile.gloryLabel.text);
            Assert.Equal("Merlin", profile.title);
            // Another player's profile shows buttonsBlock; the player's own shows myButtonsBlock
            // instead.
            Assert.True(profile.buttonsBlock.activeSelf);
            Assert.False(profile.myButtonsBlock.activeSelf);
            ScreenController.Close();

            Profile(merlin.Id);
            // The second opening is served from the cache, so the server still counts one request.
            Assert.Equal(1, Sent(CustomOperationCode.HeroProfile));
            Assert.Equal("31", Find<UIProfile>().mobLabel.text);
            ScreenController.Close();

            // The profile kept a second over 20 minutes ago.
            var cache = (Dictionary<long, KeyValuePair<int, HeroProfileResponse>>)typeof(UIProfile)
                .GetField("cachedHerosData", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // The arithmetic treats the pair's key as a time in seconds. Moving it back 1201
            // seconds puts it past twenty minutes, so the next opening asks the server again.
            cache[merlin.Id] = new KeyValuePair<int, HeroProfileResponse>(cache[merlin.Id].Key - 20 * 60 - 1, cache[merlin.Id].Value);
            Profile(merlin.Id);
            Assert.Equal(2, Sent(CustomOperationCode.HeroProfile));
        }

        [Fact]
        public void RatingShowsAPageOfTheBestPlayersInIt()
        {
            Accounts[Other("Merlin").Id].Ratings[(int)RatingType.MobKillers] = 31;
            Accounts[Other("Morgan").Id].Ratings[(int)RatingType.MobKillers] = 56;
            Accounts[AccountState.Id].Ratings[(int)RatingType.MobKillers] = 12;
            Play();

            UIProfile own = OwnProfile();
            Assert.True(own.myButtonsBlock.activeSelf);
            Press("Rating");
            Press(RatingType.MobKillers.ToString());

            RatingList rating = Find<RatingList>();
            // Each row gives the rank, the name, three spaces and the value in a colour tag,
            // highest value first.
            Assert.Equal(new[] { "1. Morgan   [FBBC47]56[-]", "2. Merlin   [FBBC47]31[-]", "3. Arthur   [FBBC47]12[-]" }, Texts(rating.grid).ToArray());
            // With three ranked players, the Next button stays hidden.
            Assert.False(rating.nextButton.activeSelf);
        }
    }
}

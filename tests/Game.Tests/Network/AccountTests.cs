/*
 * Each test starts from a guest account named "Arthur" on the main menu. It sends a request
 * through CustomNetwork and waits for the reply with RunFor or RunUntil. It then checks
 * AccountState, local storage or the handler that received the reply. The `recording` double
 * counts the requests sent, and its `refuse` function can answer chosen operations with an error
 * instead of passing them to the server.
 */
using System;
using System.Collections.Generic;
using Common.Operations.RequestAndResponse;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

namespace Game.Tests.Network
{
    /// <summary>
    /// P31-P37 and the requests that nothing in the menus sends yet, each through CustomNetwork to the
    /// game-server stand-in and back to its handler; and the replies that fail or lack a parameter.
    /// </summary>
    public class AccountTests : MainMenuTest
    {
        /// <summary>
        /// xUnit builds a fresh instance for each test, so every test gets its own logged-in, named
        /// account on a freshly started server.
        /// </summary>
        public AccountTests()
        {
            LogInAsGuest();
            ChooseName("Arthur");
        }

        [Fact]
        public void ProgressGoesToTheServerAndComesBackAndStorageTakesTheServersVersion()
        {
            AccountState.Progress.HomeTutorial = true;
            AccountState.Progress.SynchronizeWithServer();
            EngineHost.RunFor(1);
            // The server keeps the version that was sent, so unchanged progress is not sent again (as a town entry
            // syncs it).
            AccountState.Progress.SynchronizeWithServer();
            EngineHost.RunFor(1);
            // Two synchronize calls produced only one UpdateClientData request, because the second
            // call found nothing changed.
            Assert.Equal(1, Sent(CustomOperationCode.UpdateClientData));
            // The test expects that loading local data from an empty buffer clears the flag. That
            // way the true checked below can only have come back from the server.
            LocalData.Instance.FromBinaryData(new byte[0]);
            Assert.False(AccountState.Progress.HomeTutorial);

            OperationResponse clientData = null;
            AccountState.Progress.UpdateFromServer(response => clientData = response);
            Assert.True(RunUntil(() => clientData != null));
            Assert.True(AccountState.Progress.HomeTutorial);

            OperationResponse synced = null;
            // The handler is a static field, so the finally block clears it even when the wait
            // fails. Otherwise the handler would stay attached to later tests.
            CustomNetwork.onSyncStorageHandler = response => synced = response;
            try
            {
                Storage.Version = 5;
                CustomNetwork.RequestSyncStorage(Storage.Version);
                Assert.True(RunUntil(() => synced != null));
            }
            finally
            {
                CustomNetwork.onSyncStorageHandler = null;
            }
            // The local version 5 sent up is replaced by the server's version, which the test
            // expects to be 0.
            Assert.Equal(0, Storage.Version);
        }

        [Fact]
        public void BugReportUploadsTheEncryptedLogGzippedThenRetriesWithoutItOnce()
        {
            EngineHost.RunFor(1);
            Logger.WriteInfo(LevelType.APP, LogOperation.NONE, "The line the report carries.");
            SendBugReport report = new GameObject("SendBugReport").AddComponent<SendBugReport>();
            report.textInput = new GameObject("Text").AddComponent<UIInput>();
            report.textInput.text = "The door does not open.";
            report.reportRoot = new GameObject("Report");

            // SendMessage calls the component's OnClick the way a UI tap would.
            report.SendMessage("OnClick");
            EngineHost.RunFor(1);
            // FindLast takes the newest upload, in case earlier log-in traffic included another
            // one.
            OperationRequest upload = recording.requests.FindLast(request => request.OperationCode == OperationCode.UploadClientLog);
            // The bytes are decoded with LogReader before the check, so they are not plain text.
            Assert.Contains("The line the report carries.", LogReader.ReadLog((byte[])upload.Parameters[ParameterCode.LogBytes]));

            // Clearing the list makes the count below cover only the second click.
            recording.requests.Clear();
            // Only log uploads are refused with OperationFailed. Every other request returns 0 and
            // still reaches the server.
            recording.refuse = request => request.OperationCode == OperationCode.UploadClientLog ? (short)ErrorCode.OperationFailed : (short)0;
            report.SendMessage("OnClick");
            EngineHost.RunFor(1);
            List<OperationRequest> uploads = recording.requests.FindAll(request => request.OperationCode == OperationCode.UploadClientLog);
            // One refused upload with the log plus exactly one retry. The retry is refused as
            // well, but no third attempt follows.
            Assert.Equal(2, uploads.Count);
            // The retry drops the log bytes but keeps the player's typed message.
            Assert.Empty((byte[])uploads[1].Parameters[ParameterCode.LogBytes]);
            Assert.Equal("The door does not open.", uploads[1].Parameters[ParameterCode.Message]);
        }

        [Fact]
        public void VideoAdIsSkippedAndTheVideoRewardsTransactionReachesTheServerAndComesBack()
        {
            new GameObject("Ads").AddComponent<UnityAdsInitializer>();
            bool? watched = null;
            UnityAdsInitializer.Show(complete => watched = complete);
            // The assertion runs without advancing any frames, so Show must have called back
            // synchronously with false.
            Assert.False(watched);

            bool? rewarded = null;
            UnityAdsInitializer.RequstTransaction(complete => rewarded = complete);
            Assert.True(RunUntil(() => rewarded != null));
            Assert.True(rewarded);
            // The operation code is cast to byte to compare it with the request's OperationCode.
            Assert.Contains(recording.requests, request => request.OperationCode == (byte)CustomOperationCode.FyberTransaction);
        }

        [Fact]
        public void PushNotificationsAreSwitchedOffAndLocalOnesScheduledOnPause()
        {
            PushNotificationsButton button = new GameObject("Push").AddComponent<PushNotificationsButton>();
            button.background = new GameObject("Background").AddComponent<UISprite>();
            button.label = new GameObject("Label").AddComponent<UILabel>();
            EngineHost.RunFrame();

            button.SendMessage("OnClick");
            // The default of true means this read returns false only if the tap actually stored
            // false.
            Assert.False(Keys.GetBool(NetworkInitializer.NotificationsKey, true));
            Assert.Equal("buttons_07", button.background.spriteName);

            // 8 * 24 * 60 * 60 is 691200, eight days in seconds, so the first activity is placed
            // eight days before now.
            AccountState.FirstActivityTime = Util.Now - 8 * 24 * 60 * 60;
            LocalNotificationsRunner.ApplicationPaused(true);
            Assert.NotEmpty(ELANManager.scheduled);
            // Resuming the game clears every notification that the pause scheduled.
            LocalNotificationsRunner.ApplicationPaused(false);
            Assert.Empty(ELANManager.scheduled);
        }

        [Fact]
        public void EachRemainingRequestReachesTheServerAndItsReplyItsHandler()
        {
            List<byte> replies = new List<byte>();
            // One delegate records each reply's operation code in arrival order, so the assertion
            // below checks both which handlers ran and their order.
            OperationHandler record = response => replies.Add(response.OperationCode);
            // += adds the recorder alongside any handlers the game has already attached, and the
            // -= calls in finally take only it off again.
            CustomNetwork.onQuestListHandler += record;
            CustomNetwork.onQuestAcceptHandler += record;
            CustomNetwork.onQuestCancelHandler += record;
            CustomNetwork.onQuestLocalHandler += record;
            CustomNetwork.onTalkNpcHandler += record;
            CustomNetwork.onRatingListHandler += record;
            CustomNetwork.onAchievementsHandler += record;
            CustomNetwork.onUnlockTheDungeonHandler += record;
            CustomNetwork.onGameEventListHandler += record;
            try
            {
                CustomNetwork.RequestQuestList();
                CustomNetwork.RequestAcceptQuest(1);
                CustomNetwork.RequestCancelQuest(1);
                CustomNetwork.RequestLocalQuest(2, LocalQuestStatus.Accept);
                CustomNetwork.RequestTalkNpc(NpcType.WeaponTrader);
                CustomNetwork.RequestRatingList((byte)RatingType.Reputations, 0, 0, 10);
                CustomNetwork.RequestAchievements();
                // No handler is subscribed for this request, so its reply does not appear in the
                // expected list below.
                CustomNetwork.RequestUpdateBaseItems(new System.Collections.Hashtable[0]);
                CustomNetwork.RequestUnlockTheDungeon(DungeonType.Swamp);
                CustomNetwork.RequestGameEventList(false);
                EngineHost.RunFor(1);
            }
            finally
            {
                CustomNetwork.onQuestListHandler -= record;
                CustomNetwork.onQuestAcceptHandler -= record;
                CustomNetwork.onQuestCancelHandler -= record;
                CustomNetwork.onQuestLocalHandler -= record;
                CustomNetwork.onTalkNpcHandler -= record;
                CustomNetwork.onRatingListHandler -= record;
                CustomNetwork.onAchievementsHandler -= record;
                CustomNetwork.onUnlockTheDungeonHandler -= record;
                CustomNetwork.onGameEventListHandler -= record;
            }

            Assert.Equal(new[] { OperationCode.QuestList, OperationCode.AcceptQuest, OperationCode.CancelQuest, OperationCode.ChangeLocalQuest,
                OperationCode.TalkNpc, OperationCode.RatingList, OperationCode.Achievements, OperationCode.UnlockTheDungeon, OperationCode.GameEventList }, replies);
            Assert.Equal(0, CustomNetwork.requestId);
        }

        [Fact]
        public void FailedReplyReachesItsHandlerWithItsCodeAndChangesNothing()
        {
            OperationResponse reply = null;
            // Plain assignment replaces the handler, and the finally block sets it back to null.
            CustomNetwork.onUnlockHeroHandler = response => reply = response;
            try
            {
                CustomNetwork.RequestUnlockHero(HeroType.AxeMan);
                Assert.True(RunUntil(() => reply != null));
            }
            finally
            {
                CustomNetwork.onUnlockHeroHandler = null;
            }

            Assert.Equal((short)CustomErrorCode.UnlockHeroFailed, reply.ReturnCode);
            // The three starting heroes and the starting funds are unchanged after the refused
            // unlock.
            Assert.Equal(3, AccountState.GetMyHeroes().Count);
            Assert.Equal(new Funds(2500, 5), AccountState.Funds);
        }

        [Fact]
        public void UserInfoWithoutAStorageVersionStartsTheStorageAnew()
        {
            // The UserInfo reply is built by hand, without any storage version parameter, and fed
            // straight into the networking peer's response path, bypassing the server.
            UserResponseData user = new UserResponseData();
            user.Id = AccountState.Id;
            user.PartyName = "Arthur";
            user.Gold = 300;
            user.HeroId = AccountState.CurrentHero.Id;
            OperationResponse reply = new OperationResponse();
            reply.OperationCode = OperationCode.UserInfo;
            reply.Parameters = new Dictionary<byte, object>();
            reply.Parameters[(byte)CustomParameterCode.User] = user.Serialize();
            reply.Parameters[(byte)CustomParameterCode.SocialConnections] = new Dictionary<byte, object>
            {
                { (byte)LoginInfoKind.Guest, new Dictionary<byte, object> { { (byte)PX.SocialID, AccountState.DeviceToken }, { (byte)PX.SocialBonusReceived, false } } }
            };
            // A non-zero version set beforehand makes the reset to 0 observable.
            AccountState.StorageVersion = 3;

            PhotonNetwork.networkingPeer.OnOperationResponse(reply);

            Assert.Equal(0, AccountState.StorageVersion);
            // The gold of 300 shows the hand-made reply was applied to the account.
            Assert.Equal(300, AccountState.Funds.Gold);
        }
    }
}

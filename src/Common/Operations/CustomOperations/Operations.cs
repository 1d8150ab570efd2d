/*
 * Builds the set of client-server operations: the constructor creates one instance per operation
 * class, stores it in a typed property, registers that same instance with the inherited Add, and
 * calls ValidateOperations once the last Add has run. Callers can therefore reach a specific
 * operation through its property, while BaseOperations holds the very same object. All setters are
 * private and assigned only in the constructor, so the set is fixed once construction finishes.
 */
using Obravel.ClientServerAPI.Operations.CustomOperations;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// Add and ValidateOperations come from BaseOperations; this subclass only decides which
    /// operations exist and exposes each one through a typed property.
    /// </summary>
    public class Operations : BaseOperations
    {
        /// <summary>
        /// Three steps run in a fixed order: each instance is assigned before it is passed to Add,
        /// since an unassigned property would hand Add a null; every Add precedes
        /// ValidateOperations, which is called only once here, so an operation added after it would
        /// never pass through it; and nothing is added anywhere outside this constructor.
        /// </summary>
        public Operations()
        {
            // One new instance per property, in the same order as the Add block below. To
            // introduce an operation, declare its property, create it here and add it below before
            // ValidateOperations; skipping the Add would leave the property usable while the
            // instance is never handed to BaseOperations.
            AuthenticateOp = new AuthenticateOperation();
            BuyItemOp = new BuyItemOperation();
            BuyResourcesOp = new BuyResourcesOperation();
            AcceptQuestOp = new AcceptQuestOperation();
            BuyHeroForPartyOp = new BuyHeroForPartyOperation();
            CancelQuestOp = new CancelQuestOperation();
            CastleLevelInfoOp = new CastleLevelInfoOperation();
            ChangeHeroOp = new ChangeHeroOperation();
            ChangeLanguageOp = new ChangeLanguageOperation();
            ChangeLocalQuestOp = new ChangeLocalQuestOperation();
            ChangeNameOp = new ChangeNameOperation();
            ChangeRelationOp = new ChangeRelationOperation();
            CheatOp = new CheatOperation();
            GetClientDataOp = new GetClientDataOperation();
            UpdateClientDataOp = new UpdateClientDataOperation();
            CompleteQuestOp = new CompleteQuestOperation();
            ConnectOp = new ConnectOperation();
            DisConnectOp = new DisConnectOperation();
            EnterTheTowerOp = new EnterTheTowerOperation();
            ExtendItemOp = new ExtendItemOperation();
            FinishLevelOp = new FinishLevelOperation();
            FinishRaidOp = new FinishRaidOperation();
            FinishTheDungeonOp = new FinishTheDungeonOperation();
            FinishTowerLevelOp = new FinishTowerLevelOperation();
            GameEventInfoListOp = new GameEventInfoListOperation();
            GameEventListOp = new GameEventListOperation();
            GameEventRewardOp = new GameEventRewardOperation();
            HeroesForPartyOp = new HeroesForPartyOperation();
            HeroProfileOp = new HeroProfileOperation();
            RatingListOp = new RatingListOperation();
            RegistrateOp = new RegistrateOperation();
            ReviveOp = new ReviveOperation();
            SellItemOp = new SellItemOperation();
            SendMessageOp = new SendMessageOperation();
            SyncStorageOp = new SyncStorageOperation();
            TalkNpcOp = new TalkNpcOperation();
            UnlockHeroOp = new UnlockHeroOperation();
            UnlockTheDungeonOp = new UnlockTheDungeonOperation();
            UpdateBaseItemsOp = new UpdateBaseItemsOperation();
            UpdateInventoryOp = new UpdateInventoryOperation();
            UpdateSocialFriendsOp = new UpdateSocialFriendsOperation();
            UpgradeSkillOp = new UpgradeSkillOperation();
            UploadClientLogsOp = new UploadClientLogsOperation();
            UseItemOp = new UseItemOperation();
            UserInfoOp = new UserInfoOperation();
			FriendOnlineOp = new FriendOnlineOperation();
            MagicBoxOp = new MagicBoxOperation();
            QuestListOp = new QuestListOperation();
            RelationListOp = new RelationListOperation();
            SocialShareOp = new SocialShareOperation();
            AchievementsOp = new AchievementsOperation();
            GetRecommendedCastleOp = new GetRecommendedCastleOperation();
            // FyberTransactionOp and FyberOp are distinct classes with distinct codes, so each
            // needs its own instance and its own Add.
            FyberTransactionOp = new FyberTransactionOperation();
            FyberOp = new FyberOperation();

            // Registration mirrors the creation block one for one, and each property is added
            // exactly once. Passing a freshly constructed instance here instead of the property
            // would leave callers of the property holding an object that was never added.
            Add(AuthenticateOp);
            Add(BuyItemOp);
            Add(BuyResourcesOp);
            Add(AcceptQuestOp);
            Add(BuyHeroForPartyOp);
            Add(CancelQuestOp);
            Add(CastleLevelInfoOp);
            Add(ChangeHeroOp);
            Add(ChangeLanguageOp);
            Add(ChangeLocalQuestOp);
            Add(ChangeNameOp);
            Add(ChangeRelationOp);
            Add(CheatOp);
            Add(GetClientDataOp);
            Add(UpdateClientDataOp);
            Add(CompleteQuestOp);
            Add(ConnectOp);
            Add(DisConnectOp);
            Add(EnterTheTowerOp);
            Add(ExtendItemOp);
            Add(FinishLevelOp);
            Add(FinishRaidOp);
            Add(FinishTheDungeonOp);
            Add(FinishTowerLevelOp);
            Add(GameEventInfoListOp);
            Add(GameEventListOp);
            Add(GameEventRewardOp);
            Add(HeroesForPartyOp);
            Add(HeroProfileOp);
            Add(RatingListOp);
            Add(RegistrateOp);
            Add(ReviveOp);
            Add(SellItemOp);
            Add(SendMessageOp);
            Add(SyncStorageOp);
            Add(TalkNpcOp);
            Add(UnlockHeroOp);
            Add(UnlockTheDungeonOp);
            Add(UpdateBaseItemsOp);
            Add(UpdateInventoryOp);
            Add(UpdateSocialFriendsOp);
            Add(UpgradeSkillOp);
            Add(UploadClientLogsOp);
            Add(UseItemOp);
            Add(UserInfoOp);
			Add(FriendOnlineOp);
            Add(MagicBoxOp);
            Add(QuestListOp);
            Add(RelationListOp);
            Add(SocialShareOp);
            Add(AchievementsOp);
            Add(GetRecommendedCastleOp);
            Add(FyberTransactionOp);
            Add(FyberOp);

            // Runs after the final Add, so it sees the full set; because it is called from the
            // constructor, any exception it throws aborts construction of the Operations object.
            ValidateOperations();
        }

        /// <summary>
        /// Typed handles to the registered instances; each is set once in the constructor and never
        /// reassigned, so reading one returns the object that was passed to Add. The private
        /// setters stop outside code and subclasses from replacing them.
        /// </summary>
        public AuthenticateOperation AuthenticateOp { get; private set; }
        public BuyItemOperation BuyItemOp { get; private set; }
        public BuyResourcesOperation BuyResourcesOp { get; private set; }
        public AcceptQuestOperation AcceptQuestOp { get; private set; }
        public BuyHeroForPartyOperation BuyHeroForPartyOp { get; private set; }
        public CancelQuestOperation CancelQuestOp { get; private set; }
        public CastleLevelInfoOperation CastleLevelInfoOp { get; private set; }
        public ChangeHeroOperation ChangeHeroOp { get; private set; }
        public ChangeLanguageOperation ChangeLanguageOp { get; private set; }
        public ChangeLocalQuestOperation ChangeLocalQuestOp { get; private set; }
        public ChangeNameOperation ChangeNameOp { get; private set; }
        public ChangeRelationOperation ChangeRelationOp { get; private set; }
        public CheatOperation CheatOp { get; private set; }
        public GetClientDataOperation GetClientDataOp { get; private set; }
        public UpdateClientDataOperation UpdateClientDataOp { get; private set; }
        public CompleteQuestOperation CompleteQuestOp { get; private set; }
        public ConnectOperation ConnectOp { get; private set; }
        public DisConnectOperation DisConnectOp { get; private set; }
        public EnterTheTowerOperation EnterTheTowerOp { get; private set; }
        public ExtendItemOperation ExtendItemOp { get; private set; }
        public FinishLevelOperation FinishLevelOp { get; private set; }
        public FinishRaidOperation FinishRaidOp { get; private set; }
        public FinishTheDungeonOperation FinishTheDungeonOp { get; private set; }
        public FinishTowerLevelOperation FinishTowerLevelOp { get; private set; }
        public GameEventInfoListOperation GameEventInfoListOp { get; private set; }  
        public GameEventListOperation GameEventListOp { get; private set; }  
        public GameEventRewardOperation GameEventRewardOp { get; private set; }
        public HeroesForPartyOperation HeroesForPartyOp { get; private set; }
        public HeroProfileOperation HeroProfileOp { get; private set; }
        public RatingListOperation RatingListOp { get; private set; }
        public RegistrateOperation RegistrateOp { get; private set; }
        public ReviveOperation ReviveOp { get; private set; }
        public SellItemOperation SellItemOp { get; private set; }
        public SendMessageOperation SendMessageOp { get; private set; }
        public SyncStorageOperation SyncStorageOp { get; private set; }
        public TalkNpcOperation TalkNpcOp { get; private set; }
        public UnlockHeroOperation UnlockHeroOp { get; private set; }
        public UnlockTheDungeonOperation UnlockTheDungeonOp { get; private set; }
        public UpdateBaseItemsOperation UpdateBaseItemsOp { get; private set; }
        public UpdateInventoryOperation UpdateInventoryOp { get; private set; }
        public UpdateSocialFriendsOperation UpdateSocialFriendsOp { get; private set; }
        public UpgradeSkillOperation UpgradeSkillOp { get; private set; }
        public UploadClientLogsOperation UploadClientLogsOp { get; private set; }
        public UseItemOperation UseItemOp { get; private set; }
        public UserInfoOperation UserInfoOp { get; private set; }
        public FriendOnlineOperation FriendOnlineOp { get; private set; }
        public MagicBoxOperation MagicBoxOp { get; private set; }
        public QuestListOperation QuestListOp { get; private set; }
        public RelationListOperation RelationListOp { get; private set; }
        public SocialShareOperation SocialShareOp { get; private set; }
        public AchievementsOperation AchievementsOp { get; private set; }
        public GetRecommendedCastleOperation GetRecommendedCastleOp { get; private set; }
        public FyberTransactionOperation FyberTransactionOp { get; private set; }
        /// <summary>
        /// The last property matches the last Add above, so all of them, down to FyberOp, are both
        /// exposed and registered.
        /// </summary>
        public FyberOperation FyberOp { get; private set; }
    }
}

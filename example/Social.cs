// The social screens in the scene table: the quests, the mailbox with its chat, the friends, a player's
// profile, the game events with their details, and the ratings; the HUD's mailbox button. Each prefab
// holds the class that the code looks for and the inspector values that it reads (its row templates,
// its blocks, its buttons and the messages they send); what it leaves empty gets a blank placeholder
// from the engine stand-in.
using System;
using Epic.DataCommon.Types;
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterSocial()
    {
        // The quests: the list under its one tab, the quest tapped in it with its reward and what can be
        // done with it.
        EngineHost.AddResource("QuestScreen", () =>
        {
            QuestScreen screen = Root<QuestScreen>("QuestScreen");
            screen.title = "Screens:Quests.Title";
            screen.list = Child(screen.gameObject, "List").AddComponent<QuestList>();
            screen.list.grid = screen.list.gameObject.AddComponent<UIGrid>();
            GameObject row = Root<QuestListItem>("QuestItem").gameObject;
            row.AddComponent<BoxCollider>();
            row.AddComponent<UILabel>();
            screen.list.questItemPrefab = row;
            GameObject tab = Child(screen.gameObject, "TabAll");
            tab.AddComponent<QuestFilterButton>().container = screen.list;
            Tab(tab, screen.gameObject).startsChecked = true;
            screen.detailsBlock = Child(screen.gameObject, "Details");
            screen.nameLabel = Label(screen.detailsBlock, "Name");
            screen.descriptionLabel = Label(screen.detailsBlock, "Description");
            screen.objectiveLabel = Label(screen.detailsBlock, "Objective");
            screen.rewardGrid = Child(screen.detailsBlock, "Reward").AddComponent<UIGrid>();
            screen.rewardItemPrefab = Root<UIQuestRewardItem>("RewardItem").gameObject;
            screen.acceptButton = Button(screen.detailsBlock, "Accept", screen.gameObject, "Accept");
            screen.refuseButton = Button(screen.detailsBlock, "Refuse", screen.gameObject, "Refuse");
            screen.completeButton = Button(screen.detailsBlock, "Complete", screen.gameObject, "Complete");
            return screen.gameObject;
        });

        // The mailbox: its categories, a category's messages, a news item's or an event's details, and the
        // chat with one contact (the history, the input and its send button, the contact's profile and
        // block buttons).
        EngineHost.AddResource("PersonalMessages", () =>
        {
            PersonalMessagesUI mailbox = Root<PersonalMessagesUI>("PersonalMessages");
            GameObject root = mailbox.gameObject;
            mailbox.messagesTitle = Label(root, "Title");
            mailbox.messageHistoryBlock = Child(root, "History");
            mailbox.itemsBlock = Child(mailbox.messageHistoryBlock, "Items");
            mailbox.noMessagesBlock = Child(mailbox.messageHistoryBlock, "NoMessages");
            mailbox.noMessagesLabel = Label(mailbox.noMessagesBlock, "Label");
            mailbox.categoriesBackButton = Button(mailbox.messageHistoryBlock, "Categories", root, "ShowCategories");
            mailbox.detailsBlock = Child(mailbox.messageHistoryBlock, "Details");
            mailbox.detailsTitle = Label(mailbox.detailsBlock, "Title");
            mailbox.detailsTime = Label(mailbox.detailsBlock, "Time");
            mailbox.detailsText = Child(mailbox.detailsBlock, "Text").AddComponent<EmoticonsLabel>();
            mailbox.detailsText.label1 = Label(mailbox.detailsText.gameObject, "Label1");
            mailbox.detailsText.label2 = Label(mailbox.detailsText.gameObject, "Label2");
            mailbox.backButton = Button(mailbox.messageHistoryBlock, "Back", root, "HideDetails");
            Button(mailbox.messageHistoryBlock, "Close", root, "CloseMessages");
            mailbox.messageSenderBlock = Child(root, "Chat");
            mailbox.sendersLabel = Label(mailbox.messageSenderBlock, "Messages");
            mailbox.messageInput = Child(mailbox.messageSenderBlock, "Input").AddComponent<UIInput>();
            Button(mailbox.messageSenderBlock, "Send", root, "OnSubmit");
            Button(mailbox.messageSenderBlock, "CloseChat", root, "CloseSenderBlock");
            mailbox.userButtons = Child(mailbox.messageSenderBlock, "User");
            Button(mailbox.userButtons, "Profile", root, "CurrentContactProfile");
            mailbox.blockFriendSprite = Button(mailbox.userButtons, "Block", root, "BlockCurrent").AddComponent<UISprite>();
            // A row's mailbox is the one that makes it (set again then).
            mailbox.categoryItemPrefab = MailboxRow<MessageCategoryItem>("CategoryItem", row =>
            {
                row.nameLabel = Label(row.gameObject, "Name");
                row.counterLabel = Label(row.gameObject, "Counter");
                row.readMessages = row.gameObject.AddComponent<ReadMessages>();
                row.readMessages.messageUI = mailbox;
            });
            mailbox.messageItemPrefab = MessageRow("MessageItem", mailbox);
            mailbox.newsItemPrefab = MessageRow("NewsItem", mailbox);
            return root;
        });

        // A player's profile: the hero's doll and stats, the progress stats, the equipment, and the
        // buttons for another player (friend, block, message) or for one's own (inventory, rating, events,
        // friends: the button shows the friends' list, which the profile holds hidden).
        EngineHost.AddResource("ProfileRoot", () =>
        {
            UIProfile profile = Root<UIProfile>("ProfileRoot");
            GameObject root = profile.gameObject;
            profile.root3d = Child(root, "Doll");
            profile.inventoryCam = Child(root, "DollCamera").AddComponent<Camera>();
            profile.heroLevel = Child(root, "HeroLevel").AddComponent<HeroLevel>();
            profile.attackLabel = Label(root, "Attack");
            profile.defenseLabel = Label(root, "Defense");
            profile.healthLabel = Label(root, "Health");
            profile.manaLabel = Label(root, "Mana");
            profile.heroLevelLabel = Label(root, "Level");
            profile.experienceLabel = Label(root, "Experience");
            profile.maxHeroLevelLabel = Label(root, "MaxHeroLevel");
            profile.campaignProgressLabel = Label(root, "CampaignProgress");
            profile.guildLabel = Label(root, "Guild");
            profile.gloryLabel = Label(root, "Glory");
            profile.bossLabel = Label(root, "Bosses");
            profile.mobLabel = Label(root, "Mobs");
            profile.friendsLabel = Label(root, "Friends");
            profile.rankLabel = Label(root, "Rank");
            profile.slots = new[]
            {
                EquipmentSlot(profile, SlotType.Weapon, EquippedSlotType.Weapon),
                EquipmentSlot(profile, SlotType.Armor, EquippedSlotType.Armor)
            };
            profile.buttonsBlock = Child(root, "Buttons");
            profile.addFriendlabel = Button(profile.buttonsBlock, "AddFriend", root, "AddFriendClicked").GetComponentInChildren<UILabel>();
            profile.blockLabel = Button(profile.buttonsBlock, "Block", root, "BlockFriendClicked").GetComponentInChildren<UILabel>();
            Button(profile.buttonsBlock, "Message", root, "MessageButtonClicked");
            profile.myButtonsBlock = Child(root, "MyButtons");
            Button(profile.myButtonsBlock, "Inventory", root, "ShowInventory");
            Button(profile.myButtonsBlock, "Rating", root, "ShowRating");
            Button(profile.myButtonsBlock, "Events", root, "ShowEvents");
            GameObject friends = FriendsList(root);
            friends.SetActive(false);
            GameObject friendsButton = Child(profile.myButtonsBlock, "FriendsList");
            friendsButton.AddComponent<BoxCollider>();
            friendsButton.AddComponent<UIButtonActivate>().target = friends;
            Label(friendsButton, "Label");
            Button(root, "Close", root, "CloseButtonClick");
            profile.personalMessagesPrefab = (GameObject)Resources.Load("PersonalMessages");
            return root;
        });

        // The game events: a row for each (its title, its time, its button to the details); an event's
        // details (its info while it runs, its prizes by place, its standings, the reward's button).
        EngineHost.AddResource("EventsList", () =>
        {
            EventsListController list = Root<EventsListController>("EventsList");
            list.title = "Screens:Events.Title";
            list.listContents = Child(list.gameObject, "List").AddComponent<UIGrid>();
            EventListItem row = Root<EventListItem>("EventItem");
            row.titleLabel = Label(row.gameObject, "Title");
            row.timeLabel = Label(row.gameObject, "Time");
            GameObject button = Button(row.gameObject, "Button", row.gameObject, "OnButtonClick");
            row.buttonLabel = button.GetComponentInChildren<UILabel>();
            row.buttonBG = button.AddComponent<UISprite>();
            list.itemPrefab = row.gameObject;
            return list.gameObject;
        });
        EngineHost.AddResource("EventDetails", () =>
        {
            EventDetails details = Root<EventDetails>("EventDetails");
            GameObject root = details.gameObject;
            // Opened as a popup too (the tower's start), where it is anchored on the screen.
            root.AddComponent<UIAnchor>();
            details.titleLabel = Label(root, "Title");
            details.closeButton = Button(root, "Close", root, "OnCloseClick").AddComponent<UIButton>();
            details.scrollableContainer = Child(root, "Content");
            details.listContents = details.scrollableContainer.AddComponent<UITable>();
            details.infoLabel = Label(details.scrollableContainer, "Info");
            details.rewardButton = Button(details.scrollableContainer, "Reward", root, "GetReward");
            details.infoBlock = Child(details.scrollableContainer, "InfoBlock").AddComponent<EventDetailsInfoBlock>();
            details.infoBlock.grid = details.infoBlock.gameObject.AddComponent<UIGrid>();
            details.prizesBlock = Child(details.scrollableContainer, "Prizes").AddComponent<EventDetailsPrizesBlock>();
            details.prizesBlock.listContents = Child(details.prizesBlock.gameObject, "List").AddComponent<UIGrid>();
            details.prizesBlock.commentLabel = Label(details.prizesBlock.gameObject, "Comment");
            EventPrizeItem prize = Root<EventPrizeItem>("PrizeItem");
            prize.titleLabel = Label(prize.gameObject, "Title");
            prize.valueLabel = Emoticons(prize.gameObject, "Value");
            details.prizesBlock.itemPrefab = prize.gameObject;
            details.standingTitleLabel = Label(details.scrollableContainer, "StandingTitle");
            details.standingTable = Child(details.scrollableContainer, "Standing").AddComponent<EventStandingTable>();
            details.standingTable.listContents = Child(details.standingTable.gameObject, "List").AddComponent<UITable>();
            details.standingTable.commentLabel = Label(details.standingTable.gameObject, "Comment");
            EventStandingItem standing = Root<EventStandingItem>("StandingItem");
            standing.background = standing.gameObject.AddComponent<UISprite>();
            // A row's width, which the player's name may take two thirds of.
            standing.transform.localScale = new Vector3(600, 90, 1);
            standing.userLabel = Label(standing.gameObject, "User");
            standing.userDetailsLabel = Label(standing.gameObject, "UserDetails");
            standing.valueLabel = Label(standing.gameObject, "Value");
            standing.rewardLabel = Emoticons(standing.gameObject, "Reward");
            Button(standing.gameObject, "Profile", standing.gameObject, "ProfileButtonClick");
            details.standingTable.itemPrefab = standing.gameObject;
            details.standingTable.separatorPrefab = new GameObject("Separator");
            return root;
        });

        // The ratings: a button for each rating, named after its kind; a rating's page of rows, and its next
        // page's button.
        EngineHost.AddResource("RatingMenu", () =>
        {
            RatingMenu menu = Root<RatingMenu>("RatingMenu");
            menu.title = "Screens:Rating.Title";
            foreach (RatingType type in Enum.GetValues(typeof(RatingType)))
            {
                Button(menu.gameObject, type.ToString(), menu.gameObject, "ShowRating");
            }
            return menu.gameObject;
        });
        EngineHost.AddResource("RatingList", () =>
        {
            RatingList list = Root<RatingList>("RatingList");
            list.grid = Child(list.gameObject, "List").AddComponent<UIGrid>();
            list.itemPrefab = Root<UILabel>("RatingItem").gameObject;
            list.nextButton = Button(list.gameObject, "Next", list.gameObject, "NextPage");
            return list.gameObject;
        });
    }

    /// <summary>
    /// The HUD's part in the social screens: the mailbox button with its counter, and the mailbox that it
    /// and the friends open (UIManager's private messages).
    /// </summary>
    static void SocialHud(UIManager ui, MainUI hud)
    {
        ui.personalMessagesPrefab = (GameObject)Resources.Load("PersonalMessages");
        MessageButton messages = Child(hud.gameObject, "Messages").AddComponent<MessageButton>();
        messages.gameObject.AddComponent<BoxCollider>();
        messages.counterLabel = Label(messages.gameObject, "Counter");
    }

    /// <summary>
    /// The friends' list: a row for each (its name, whether online, its social name for a Facebook friend, and
    /// its profile, remove and message buttons), the block shown when there is none, the Facebook button.
    /// </summary>
    static GameObject FriendsList(GameObject parent)
    {
        FriendsListUI friends = Child(parent, "Friends").AddComponent<FriendsListUI>();
        friends.grid = Child(friends.gameObject, "Grid").AddComponent<UIGrid>();
        friends.noFriendsBlock = Child(friends.gameObject, "NoFriends");
        friends.fbLabel = Label(friends.gameObject, "FBDescription");
        friends.fbButtonLabel = Button(friends.gameObject, "FBButton", friends.gameObject, "FBButtonCLicked").GetComponentInChildren<UILabel>();
        Button(friends.gameObject, "Close", friends.gameObject, "CloseClick");
        FriendItem row = Root<FriendItem>("FriendItem");
        row.titleLabel = Label(row.gameObject, "Title");
        row.textLabel = Label(row.gameObject, "Text");
        row.socialBlock = Child(row.gameObject, "Social");
        row.socialName = Label(row.socialBlock, "Name");
        row.socialIcon = Child(row.socialBlock, "Icon").AddComponent<UISprite>();
        row.avatarIcon = Child(row.gameObject, "Avatar").AddComponent<WebTexture>();
        Button(row.gameObject, "Profile", row.gameObject, "ProfileButtonClick");
        Button(row.gameObject, "Remove", row.gameObject, "RemoveButtonClick");
        Button(row.gameObject, "Message", row.gameObject, "MessageButtonClick");
        friends.friendItemPrefab = row.gameObject;
        return friends.gameObject;
    }

    static UILabel Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<UILabel>();
    }

    static EmoticonsLabel Emoticons(GameObject parent, string name)
    {
        EmoticonsLabel label = Child(parent, name).AddComponent<EmoticonsLabel>();
        label.label1 = Label(label.gameObject, "Label1");
        label.label2 = Label(label.gameObject, "Label2");
        return label;
    }

    /// <summary>
    /// A button with its caption, which sends the function to the target (a tap on it, as UICamera sends one).
    /// </summary>
    static GameObject Button(GameObject parent, string name, GameObject target, string function)
    {
        GameObject button = Child(parent, name);
        button.AddComponent<BoxCollider>();
        UIButtonMessage message = button.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = function;
        Label(button, "Label");
        return button;
    }

    static GameObject MailboxRow<T>(string name, Action<T> fill) where T : Component
    {
        T row = Root<T>(name);
        row.gameObject.AddComponent<BoxCollider>();
        fill(row);
        return row.gameObject;
    }

    /// <summary>
    /// A message's row: its title, text and time; a tap on it replies (ReplyButton).
    /// </summary>
    static GameObject MessageRow(string name, PersonalMessagesUI mailbox)
    {
        return MailboxRow<MessageItem>(name, row =>
        {
            row.titleLabel = Label(row.gameObject, "Title");
            row.textLabel = Label(row.gameObject, "Text");
            row.timeLabel = Label(row.gameObject, "Time");
            row.messagesUI = mailbox;
            row.replyButton = row.gameObject.AddComponent<ReplyButton>();
            row.replyButton.messageUI = mailbox;
        });
    }
}

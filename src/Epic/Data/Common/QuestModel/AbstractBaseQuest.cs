/*
 * An abstract quest type that adds nothing to BaseQuest except that it cannot be constructed
 * directly.
 */
using Epic.Data.Common.QuestModel;
using UnityEngine;
namespace Epic.Data.Common.QuestModel
{
    public abstract class AbstractBaseQuest : BaseQuest
    {
        protected AbstractBaseQuest()
        {
        }
    }
}

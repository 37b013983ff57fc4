public class UserDataEvents
{
    /// <summary>
    /// GameMain emits UPDATE_POOL_GOLD and UPDATE_POOL_GOLD_MAX from these names (not the EventDef
    /// strings of the same name), and PoolGoldBtn listens to them.
    /// </summary>
    public const string PREFIX = "evt.User.Data.";
    public const string UPDATE_LEVEL = "evt.User.Data.update-level";
    public const string UPDATE_AMOUNT = "evt.User.Data.update-amount";
    public const string UPDATE_GOLD = "evt.User.Data.update-gold";
    public const string UPDATE_POOL_GOLD = "evt.User.Data.update-pool-gold";
    public const string UPDATE_POOL_GOLD_MAX = "evt.User.Data.update-pool-gold-max";
    public const string UPDATE_SCORE = "evt.User.Data.update-score";
    public const string UPDATE_DIAMONDS = "evt.User.Data.update-diamonds";
}

/// <summary>
/// Holds fixed Japanese dialog text for warnings, limits and buttons used when selecting training
/// materials or selling.
/// </summary>
public class BoxConstant
{
    public const string ERROR_TITLE = "注意";
    public const string ERROR_KIZUNA_TITLE = "【警告】絆値が最大を超えます";

    /// <summary>
    /// The leading newline puts the message below any text placed before it.
    /// </summary>
    public const string ERROR_TARGET_HERO_MESSAGE = "\n対象の超人がいません。";
    /// <summary>
    /// The {0} slot is filled with string.Format.
    /// </summary>
    public const string ERROR_BONUS_MAX_ERROR_TEMP = "{0}のボーナス値が最大を超えてしまいますが、素材として使用してよろしいですか？";
    public const string ERROR_EXP_MAX = "経験値が最大を超えてしまいますが、素材として使用してよろしいですか？";
    public const string ERROR_KIZUNA_OVER_MESSAGE = "絆の最大値を超えて特訓します。\n本当によろしいですか？";

    /// <summary>
    /// The 50-item and 10-kind limits appear only in this text.
    /// </summary>
    public const string ERROR_TRAIN_MATERIAL_SELECT_MAX = "1回の特訓で選択できる\n素材数は50体迄です。";
    public const string ERROR_TRAIN_MATERIAL_TYPE_MAX = "1回の特訓で選択できる\n素材数は10種類迄です。";
    public const string ERROR_SAME_HERO_MESSAGE = "\n同一の素材が存在しません。";

    public const string ERROR_PROTECTED_MESSAGE = "ロックがかかっているため\n売却できません。";
    public const string ERROR_SALE_MATERIAL_MAX = "1回の売却で選択できる\n素材数は50体迄です。";

    public const string BUTTON_OK = "OK";
    public const string BUTTON_CANCEL = "キャンセル";
}

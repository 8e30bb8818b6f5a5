/*
 * Represents an error: the code is stored in the inherited `id` and paired with a message and a
 * follow-up action kind. Named constants cover known codes, and two flags test for specific codes.
 * Constructors fill in a system error code, an empty message or `ActionType.None` for whatever the
 * caller leaves out.
 */
namespace Niku.Models.Data
{
    [System.Serializable]
    public class ErrorData : ErrorDataGenerated
    {
        #region 定数

        /// <summary>
        /// ERROR CODE DESCRIPTIONを見てください
        /// </summary>
        public enum ActionType
        {
            None = 0,
            ReturnTop,
            DialogConfirm,
            DialogAlert,
            ApplicationDecide,
            Retry,
            
        }

        /// <summary>
        /// Code used when only a message is given to the constructor.
        /// </summary>
        public const int ErrorCodeSystemError = 100001;
        public const int ErrorCodeAccountBan = 100007;
        public const int ErrorCodeCoopBan = 100008;
        public const int ErrorFriendFull = 100122;
        public const int ErrorOpponentFriendFull = 100123;
        public const int ErrorCodeGachaBonus = 100508;
        public const int ErrorCodePurchaseAlreadyExist = 100911;
        public const int ErrorCodePurchaseAlreadyOrderId = 100913;
        public const int ErrorCodePurchaseAlreadyShopId = 100914;
        public const int ErrorCodeInvalidShopId = 100915;
        public const int ErrorCodePremiumSetHeroId = 101118;
        public const int ErrorCodeInMaintenance = 503503;
        public const int ErrorCodeColiseumClosed = 301003;
        public const int ErrorCodeColiseumClosedMyPage = 301014;
        public const int ErrorSession = 100017;
        public const int ErrorCodeInternalServerError = 999999;
        public const int ErrorTutorialBattle = 101801;

        #endregion

        public ErrorData()
        {
        }

        /// <summary>
        /// Code only: the message is empty and the action is `None`.
        /// </summary>
        public ErrorData(int errorCode) : this(errorCode, string.Empty, ActionType.None)
        {
        }

        /// <summary>
        /// Message only: the code becomes `ErrorCodeSystemError`.
        /// </summary>
        public ErrorData(string message) : this(ErrorCodeSystemError, message, ActionType.None)
        {
        }

        /// <summary>
        /// All the other constructors, except the parameterless one, pass through here. The
        /// parameterless one leaves every field at its default.
        /// </summary>
        public ErrorData(int errorCode, string message, ActionType actionType = ActionType.None)
        {
            this.id = errorCode;
            this.message = message;
            this.actionType = actionType;
        }

        public int errorCode {
            // `errorCode` and `id` are one value, so setting either changes both.
            get { return id; }
            set { id = value; }
        }

        public bool isInternalServerError {
            get {
                // Matches only code 999999, not other server-side codes such as maintenance.
                return errorCode == ErrorCodeInternalServerError;
            }
        }

        public bool isTutorialBattleError
        {
            get { return errorCode == ErrorTutorialBattle; }
        }
    }
}

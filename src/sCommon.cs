/*
 * Declares small shared enums: the text format of a string, the password key-derivation algorithm,
 * a time unit, and the comparison used for a key size.
 */
using System.Web;
using System.Windows.Forms;
using jp.dip.cynomex.Common;

namespace jp.dip.cynomex.Common {
    #region 文字列種類別
    /// <summary>
    /// 文字列の種類
    /// </summary>
    public enum StringType {
        none = 0,
        JSON = 1,
        XML = 2
    };
    #endregion
    #region PBKDF
    /// <summary>
    /// パスワードアルゴリズムタイプ
    /// </summary>
    public enum PasswordAlgorithmType { none = 0,PBKDF1 = 1,PBKDF2 = 2 };
    #endregion
    #region TimeEnum
    /// <summary>
    /// 時間の単位
    /// </summary>
    public enum TimeEnum {
        /// <summary>
        /// Units go from largest to smallest, so a higher value means a finer unit, from Years at 0
        /// to MilliSeconds at 6.
        /// </summary>
        Years = 0,
        Months = 1,
        Days = 2,
        Hours = 3,
        Minutes = 4,
        Seconds = 5,
        MilliSeconds = 6,
    };
    #endregion
    #region KeySizeCalculateConditionType
    /// <summary>
    /// 鍵のサイズ計算時の条件
    /// </summary>
    public enum KeySizeCalculateConditionType {
        equal = 0,
        moreThan = 1,
        lessThan = 2,
    };
    #endregion
}

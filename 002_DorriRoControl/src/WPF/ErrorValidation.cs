/*
 * A WPF validation rule that passes only input whose string form parses as an int. Null, empty or
 * non-integer text fails with an error message.
 */
using System.Globalization;
using System.Windows.Controls;
namespace DorriRo.Control.WPF
{
    /// <summary>
    /// 数据验证类
    /// </summary>
    public class ErrorValidation:ValidationRule
    {
        /// <summary>
        /// 重写validate方法
        /// </summary>
        /// <param name="value">输入值</param>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int pageIndex = -1;
            // The parsed number is thrown away, so any int passes, including 0 and negatives. For
            // example "12" and " 7" pass, while "1.5" and "abc" fail.
            if (value == null || string.IsNullOrEmpty(value.ToString())|| !int.TryParse(value.ToString(), out pageIndex))
            {
                return new ValidationResult(false, "数据异常");
            }
            return new ValidationResult(true, "数据正常");
        }
    }
}

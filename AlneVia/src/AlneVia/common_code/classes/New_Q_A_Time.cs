/*
 * Pairs a text value with an integer list value, both set by its only constructor.
 */
namespace AlneVia.common_code.classes
{
    public class New_Q_A_Time
    {
        public string TextValue { get; set; }
        public int ListValue { get; set; }

        public New_Q_A_Time(string strTextValue, int intListValue)
        {
            TextValue = strTextValue;
            ListValue = intListValue;
        }
    }
}

namespace AlneVia.common_code.classes
{
    public class New_Q_A_Time
    {
        public string TextValue { get; set; }
        public int ListValue { get; set; }

        /// <summary>
        /// Despite its prefix, strListValue is an int.
        /// </summary>
        public New_Q_A_Time(string strTextValue, int strListValue)
        {
            TextValue = strTextValue;
            ListValue = strListValue;
        }
    }
}

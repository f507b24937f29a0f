namespace AlneVia.common_code.classes
{
    /// <summary>
    /// One row of the edit combo box: a term (isterm "yes", shown bold and not selectable) or a
    /// course under it. The flags are "yes" or "no".
    /// </summary>
    public class TermCourse
    {
        public int id { get; set; }
        public string name { get; set; }
        public string isterm { get; set; }
        public string enableit { get; set; }
        public string boldit { get; set; }
    }
}

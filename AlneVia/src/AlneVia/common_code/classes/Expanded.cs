/*
 * Pairs an ID with a TVI string, neither set on construction.
 */
namespace AlneVia.common_code.classes
{
    public class Expanded
    {
        public int ID { get; set; }
        public string TVI { get; set; }

        public Expanded()
        {

        }
    }
}

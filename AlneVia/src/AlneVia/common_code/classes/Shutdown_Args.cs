/*
 * Bundles a selected tree item's ID, type and sort setting with eight TEST_STEP flags, the same
 * count as MainWindow's FORCE_ERROR_STEP flags, so they travel as one object.
 */
namespace AlneVia.common_code.classes
{
    class Shutdown_Args
    {
        public bool SelectedItem { get; set; }
        public int ID { get; set; }
        public string TVI_Type { get; set; }
        public string Sort_Setting { get; set; }
        public bool TEST_STEP_1 { get; set; }
        public bool TEST_STEP_2 { get; set; }
        public bool TEST_STEP_3 { get; set; }
        public bool TEST_STEP_4 { get; set; }
        public bool TEST_STEP_5 { get; set; }
        public bool TEST_STEP_6 { get; set; }
        public bool TEST_STEP_7 { get; set; }
        public bool TEST_STEP_8 { get; set; }
    }
}

/*
 * Builds the main window's whole visual tree in code rather than from markup. InitializeComponent
 * creates each element, registers it by name with Named, attaches its handlers, nests it with Fill
 * and positions it with Place and Cell margins. It then calls Set_Starting_State and makes
 * GlobalLayout the window's content. Many panels (the option grids, the add, edit, delete and
 * message panels, and the full-screen pages) share the same grid cells and lie on top of one
 * another. The helpers below hold no state of their own; each sets properties on the element it is
 * given and returns it so calls can nest.
 */
using System.Windows;
using System.Media;
using System.Speech.Synthesis;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace AlneVia
{
    public partial class MainWindow
    {
        /// <summary>
        /// Each field below is assigned once in InitializeComponent, and the name it is registered
        /// under matches the field's name. HPWindow is this window itself, so the handlers attached
        /// through it are the window's own events.
        /// </summary>
        internal MainWindow HPWindow;
        internal Grid GlobalLayout;
        internal Border GlobalLayoutBorder;
        internal Grid FloatingHeader;
        internal Grid Window_Size;
        internal Label HPWindow_Width_Label;
        internal Label HPWindow_Width;
        internal Label HPWindow_Height_Label;
        internal Label HPWindow_Height;
        internal Border TDR_Left;
        internal Label lblTrialMessage_Left;
        internal Button Trial_test;
        internal Button btnBuyNow_Right;
        internal Menu MW_menu;
        internal MenuItem mnu_help;
        internal MenuItem mnu_getting_started;
        internal Separator mnu_sep_db_recovery;
        internal MenuItem mnu_db_recovery;
        internal Separator mnu_sep_program_options;
        internal MenuItem mnu_program_options;
        internal Separator mnu_sep_program_updates;
        internal MenuItem mnu_program_updates;
        internal Separator mnu_sep_activate;
        internal MenuItem mnu_purchase;
        internal MenuItem mnu_activate;
        internal MenuItem mnu_deactivate;
        internal Separator mnu_sep_about;
        internal MenuItem mnu_about;
        internal Separator mnu_sep_video_overview;
        internal MenuItem mnu_video_overview;
        internal Separator mnu_sep_video_library_overview;
        internal MenuItem mnu_video_library_overview;
        internal Separator mnu_sep_video_add_term;
        internal MenuItem mnu_video_add_term;
        internal Separator mnu_sep_test_page;
        internal MenuItem mnu_test_page;
        /// <summary>
        /// A text box placed at the right end of the header strip, 300 wide and 24 high.
        /// </summary>
        internal TextBox focusedcontrol;
        internal Grid LayoutRoot;
        internal Grid Grid_Left_Header;
        internal Border Grid_Border_Left;
        internal Label GLH_Navigate;
        internal Grid Grid_Left;
        internal Border Border_Left;
        internal Tornevan.Tree.Tree.NavigatorTree Nav_Tree;
        internal Rectangle Grid_Left_rectangle;
        internal Label lbl_Sort_Navigator;
        internal StackPanel CSO;
        internal RadioButton rbNoSort;
        internal RadioButton rbAscending;
        internal RadioButton rbDescending;
        internal Button btn_Window_Size;
        internal Label lblSearchfor;
        internal TextBox SearchBox;
        internal Button btnFindDeck;
        internal Label Label_Search_Feedback;
        internal Grid Grid_HomePage_Display_Header;
        internal Grid Menu_Header_Grid;
        internal Border HPFirst_Label_Border;
        internal Label HPFirst_Label;
        internal Border HPSecond_Label_Border;
        internal Label HPSecond_Label;
        internal Border HPThird_Label_Border;
        internal Label HPThird_Label;
        internal Grid Grid_HomePage;
        internal Grid Grid_HomePage_Header;
        internal Border Border_Homepage_Header;
        internal Label GHH_Options;
        internal Border Homepage_Border;
        internal ScrollViewer Homepage_Menu_Options;
        internal Grid Options_Grid;
        internal Grid Library_Options_Grid;
        internal Button _Add_Term;
        internal Border Metro_Border_Add_Term;
        internal Grid Metro_Border_Add_Term_Grid;
        internal Image Metro_Border_Add_Term_Image;
        internal Label Metro_Border_Add_Term_Label;
        internal Grid Term_Options_Grid;
        internal Button _Edit_Term;
        internal Border Metro_Border_Edit_Term;
        internal Grid Metro_Border_Edit_Term_Grid;
        internal Image Metro_Border_Edit_Term_Image;
        internal Label Metro_Border_Edit_Term_Label;
        internal Button _Delete_Term;
        internal Border Metro_Border_Delete_Term;
        internal Grid Metro_Border_Delete_Term_Grid;
        internal Image Metro_Border_Delete_Term_Image;
        internal Label Metro_Border_Delete_Term_Label;
        internal Button _Add_Course;
        internal Border Metro_Border_Add_Course;
        internal Grid Metro_Border_Add_Course_Grid;
        internal Image Metro_Border_Add_Course_Image;
        internal Label Metro_Border_Add_Course_Label;
        internal Grid Course_Options_Grid;
        internal Button _Edit_Course;
        internal Border Metro_Border_Edit_Course;
        internal Grid Metro_Border_Edit_Course_Grid;
        internal Image Metro_Border_Edit_Course_Image;
        internal Label Metro_Border_Edit_Course_Label;
        internal Button _Delete_Course;
        internal Border Metro_Border_Delete_Course;
        internal Grid Metro_Border_Delete_Course_Grid;
        internal Image Metro_Border_Delete_Course_Image;
        internal Label Metro_Border_Delete_Course_Label;
        internal Button _Add_Deck;
        internal Border Metro_Border_Add_Deck;
        internal Grid Metro_Border_Add_Deck_Grid;
        internal Image Metro_Border_Add_Deck_Image;
        internal Label Metro_Border_Add_Deck_Label;
        internal Grid Deck_Options_Grid;
        internal Button _Edit_Deck;
        internal Border Metro_Border_Edit_Deck;
        internal Grid Metro_Border_Edit_Deck_Grid;
        internal Image Metro_Border_Edit_Deck_Image;
        internal Label Metro_Border_Edit_Deck_Label;
        internal Button _Delete_Deck;
        internal Border Metro_Border_Delete_Deck;
        internal Grid Metro_Border_Delete_Deck_Grid;
        internal Image Metro_Border_Delete_Deck_Image;
        internal Label Metro_Border_Delete_Deck_Label;
        internal Button _AED_Cards;
        internal Border Metro_Border_AED_Cards;
        internal Grid Metro_Border_AED_Cards_Grid;
        internal Image Metro_Border_AED_Cards_Image;
        internal Label Metro_Border_AED_Cards_Label;
        internal Button _Manual_Mode;
        internal Border Metro_Border_Manual_Mode;
        internal Grid Metro_Border_Manual_Mode_Grid;
        internal Label Metro_Border_Manual_Mode_Label;
        internal Button _Auto_Mode;
        internal Border Metro_Border_Auto_Mode;
        internal Grid Metro_Border_Auto_Mode_Grid;
        internal Label Metro_Border_Auto_Mode_Label;
        internal Button _SA_Test;
        internal Border Metro_Border_SA_Test;
        internal Grid Metro_Border_SA_Test_Grid;
        internal Label Metro_Border_SA_Test_Label;
        internal Button _Random_Test;
        internal Border Metro_Border_Random_Test;
        internal Grid Metro_Border_Random_Test_Grid;
        internal Label Metro_Border_Random_Test_Label;
        internal Button _Create_WAV;
        internal Border Metro_Border_Create_WAV;
        internal Grid Metro_Border_Create_WAV_Grid;
        internal Label Metro_Border_Create_WAV_Label;
        internal Grid Add_TCD;
        internal Label lblAddDirections_1;
        internal TextBox tbAddTCDName;
        internal Label Add_Entry_Info;
        internal Button btnAddSave;
        internal Button btnAddCancel;
        internal Grid Edit_TCD;
        internal Label lblEditDirections_1;
        internal Label lblEditDirections_2;
        internal ComboBox comboBoxEdit;
        internal Line Edit_TCD_Line_1;
        internal Label lblEditDirections_3;
        internal TextBox tbEditTCDName;
        internal Label Edit_Entry_Info;
        internal Line Edit_TCD_Line_2;
        internal Button btnEditSave;
        internal Button btnEditCancel;
        internal Grid Delete_TCD;
        internal Label lblDeleteDirections_1;
        internal Label lblDeleteDirections_2;
        internal Label lblDeleteDirections_3;
        internal Label lblDeleteDirections_4;
        internal Button btnDeleteDelete;
        internal Button btnDeleteCancel;
        internal Grid Grid_Message_TCD;
        internal Grid Grid_STCD_Message;
        internal Label lbl_OpType;
        internal Label lbl_TCD_Msg_Line_1;
        internal Label lbl_TCD_Msg_Line_2;
        internal Button btn_TCD_Msg_OK;
        internal Grid Add_Edit_TCD_Info_Message;
        internal Border Add_Edit_TCD_Info_Border;
        internal TextBox Add_Edit_TCD_Info_1;
        internal TextBox Add_Edit_TCD_Info_2;
        internal TextBox Add_Edit_TCD_Info_3;
        internal Grid Grid_Full_Screen_Header;
        internal Border Border_FS_Header;
        internal Label Label_FS_Header;
        internal Button Metro_Close_FS_Button;
        internal Grid Grid_Full_Screen_TCD;
        internal Border Border_FS_LCD;
        internal Grid Grid_LCD_Top;
        internal Border Border_Cards_Course;
        internal Grid Grid_Cards_LCD_Labels;
        internal Border Left_TCD_Border;
        internal Label lblTheLibrary;
        internal Border Middle_TCD_Border;
        internal Label lblTheCourse;
        internal Border Right_TCD_Border;
        internal Label lblTheDeck;
        /// <summary>
        /// These user controls are all children of Grid_Full_Screen_TCD. The deck modes get a top
        /// margin of 70 and the help screens a top margin of 35.
        /// </summary>
        internal Grid_Master_Cardlist_Control GAED_Control;
        internal Grid_Manual_Mode_Control GMA_Control;
        internal Grid Grid_SA_Level;
        internal Border Border_Grid_SA_Method;
        internal Grid_SA_Level_Area_Control SAL_Control;
        internal Grid_SA_Work_Area_Control SAW_Control;
        internal Grid Grid_Random_Method;
        internal Border Border_Grid_RT_Method;
        internal Grid_RT_Options_Control RTO_Control;
        internal Grid_RT_Test_Control RTT_Control;
        internal Grid_Audio_Deck_Control GAD_Control;
        internal Grid_Settings_Control GSET_Control;
        internal Grid_About_Control GAB_Control;
        internal Grid_Update_Options_Control GUP_Control;
        /// <summary>
        /// The two fields below have the same names as their types, and InitializeComponent writes
        /// this. before them wherever it assigns or uses them.
        /// </summary>
        internal Grid_Test_Control Grid_Test_Control;
        internal Grid_Video_Control Grid_Video_Control;
        internal Grid Grid_For_Closing;
        internal Grid Grid_Close_Message;
        internal Image About_Image;
        internal Label Status_line;
        internal Label PBar_Status_line;
        internal TextBlock QNum;
        internal ProgressBar Close_ProgressBar;
        internal Grid Grid_Error_Message;
        internal Label ErrorHeader;
        internal Label ErrorCode;
        internal Label Msg_Line_1;
        internal Label Msg_Line_2;
        internal Label Msg_Line_Help_Button;
        internal Label Hidden_error_value;
        internal Button btn_Msg_Help;
        internal Label Msg_Line_OK_Button;
        internal Button btn_Msg_OK;
        internal Grid Trial_Floating_Panel;
        internal Label TopUpArrow;
        internal Grid Top_Floating_Panel;
        internal Border TGS_Border;

        /// <summary>
        /// BeginInit and EndInit bracket the build. The NameScope is set first, so the RegisterName
        /// calls made through Named have a scope to register into. Fill order matters: in a Grid,
        /// later children draw over earlier ones, so the error and closing panels, added near the
        /// end of GlobalLayout, cover LayoutRoot. In the tile loop, a tile's column is i % 3 and
        /// its row is i / 3. For example, the fifth deck tile (i = 4) lands at left 15 + 1 × 185 =
        /// 200 and top 15 + 1 × 135 = 150. The (Border)tile.Content cast depends on MetroButton
        /// having made the border the button's content.
        /// </summary>
        private void InitializeComponent()
        {
            BeginInit();
            NameScope.SetNameScope(this, new NameScope());

            HPWindow = Named(this, "HPWindow");
            HPWindow.Initialized += HPWindow_Initialized;
            HPWindow.Closed += HPWindow_Closed;
            HPWindow.Closing += HPWindow_Closing;
            HPWindow.SizeChanged += HPWindow_SizeChanged;

            var helpBinding = new CommandBinding(ApplicationCommands.Help);
            helpBinding.CanExecute += HelpCanExecute;
            helpBinding.Executed += HelpExecuted;
            CommandBindings.Add(helpBinding);

            GlobalLayout = Named(new Grid(), "GlobalLayout");
            GlobalLayout.GotKeyboardFocus += GlobalLayout_GotKeyboardFocus;
            GlobalLayoutBorder = Named(new Border(), "GlobalLayoutBorder");
            // A header strip 30 high on top, LayoutRoot below it.
            GlobalLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            GlobalLayout.RowDefinitions.Add(new RowDefinition());

            // Floating header with window size, trial notice and help menu
            FloatingHeader = Named(new Grid(), "FloatingHeader");
            Window_Size = Named(new Grid(), "Window_Size");
            HPWindow_Width_Label = Named(new Label(), "HPWindow_Width_Label");
            HPWindow_Width = Named(new Label(), "HPWindow_Width");
            HPWindow_Height_Label = Named(new Label(), "HPWindow_Height_Label");
            HPWindow_Height = Named(new Label(), "HPWindow_Height");
            Fill(Window_Size, Fill(new StackPanel { Orientation = Orientation.Horizontal }, HPWindow_Width_Label, HPWindow_Width, HPWindow_Height_Label, HPWindow_Height));

            TDR_Left = Named(new Border(), "TDR_Left");
            lblTrialMessage_Left = Named(new Label(), "lblTrialMessage_Left");
            TDR_Left.Child = lblTrialMessage_Left;

            Trial_test = Named(new Button(), "Trial_test");
            Trial_test.Click += Trial_test_Click;
            btnBuyNow_Right = Named(new Button(), "btnBuyNow_Right");
            btnBuyNow_Right.Click += btnBuyNow_Click;

            MW_menu = Named(new Menu(), "MW_menu");
            mnu_help = Named(new MenuItem(), "mnu_help");
            mnu_getting_started = Named(new MenuItem(), "mnu_getting_started");
            mnu_getting_started.Click += btn_getting_started_Click;
            mnu_sep_db_recovery = Named(new Separator(), "mnu_sep_db_recovery");
            mnu_db_recovery = Named(new MenuItem(), "mnu_db_recovery");
            mnu_sep_program_options = Named(new Separator(), "mnu_sep_program_options");
            mnu_program_options = Named(new MenuItem(), "mnu_program_options");
            mnu_program_options.Click += btn_Program_Options_Click;
            mnu_sep_program_updates = Named(new Separator(), "mnu_sep_program_updates");
            mnu_program_updates = Named(new MenuItem(), "mnu_program_updates");
            mnu_program_updates.Click += mnuNewCheckForUpdates_Click;
            mnu_sep_activate = Named(new Separator(), "mnu_sep_activate");
            mnu_purchase = Named(new MenuItem(), "mnu_purchase");
            mnu_purchase.Click += mnu_purchase_Click;
            mnu_activate = Named(new MenuItem(), "mnu_activate");
            mnu_activate.Click += mnu_activate_Click;
            mnu_deactivate = Named(new MenuItem(), "mnu_deactivate");
            mnu_deactivate.Click += mnu_deactivate_Click;
            mnu_sep_about = Named(new Separator(), "mnu_sep_about");
            mnu_about = Named(new MenuItem(), "mnu_about");
            mnu_about.Click += btn_About_Click;
            mnu_sep_video_overview = Named(new Separator(), "mnu_sep_video_overview");
            mnu_video_overview = Named(new MenuItem(), "mnu_video_overview");
            mnu_video_overview.Click += mnu_video_overview_Click;
            mnu_sep_video_library_overview = Named(new Separator(), "mnu_sep_video_library_overview");
            mnu_video_library_overview = Named(new MenuItem(), "mnu_video_library_overview");
            mnu_video_library_overview.Click += mnu_video_library_overview_Click;
            mnu_sep_video_add_term = Named(new Separator(), "mnu_sep_video_add_term");
            mnu_video_add_term = Named(new MenuItem(), "mnu_video_add_term");
            mnu_video_add_term.Click += mnu_video_add_term_Click;
            mnu_sep_test_page = Named(new Separator(), "mnu_sep_test_page");
            mnu_test_page = Named(new MenuItem(), "mnu_test_page");
            mnu_test_page.Click += mnu_test_grid_Click;

            foreach (var item in new Control[]
            {
                mnu_getting_started, mnu_sep_db_recovery, mnu_db_recovery,
                mnu_sep_program_options, mnu_program_options,
                mnu_sep_program_updates, mnu_program_updates,
                mnu_sep_activate, mnu_purchase, mnu_activate, mnu_deactivate,
                mnu_sep_about, mnu_about,
                mnu_sep_video_overview, mnu_video_overview,
                mnu_sep_video_library_overview, mnu_video_library_overview,
                mnu_sep_video_add_term, mnu_video_add_term,
                mnu_sep_test_page, mnu_test_page
            })
            {
                mnu_help.Items.Add(item);
            }
            MW_menu.Items.Add(mnu_help);

            // The header's controls stand left to right in this order.
            Fill(FloatingHeader, Fill(new StackPanel { Orientation = Orientation.Horizontal }, Window_Size, TDR_Left, Trial_test, btnBuyNow_Right, MW_menu));
            Place(Trial_test, 5, 3, 24, 24);
            Place(btnBuyNow_Right, 5, 3, 80, 24);
            Place(MW_menu, 5, 5);

            focusedcontrol = Named(new TextBox(), "focusedcontrol");
            // At the right end of the header strip.
            Place(focusedcontrol, 0, 3, 300, 24).HorizontalAlignment = HorizontalAlignment.Right;

            // Main layout
            LayoutRoot = Named(new Grid(), "LayoutRoot");
            // The tree's column (475, the width Run_Tree_Animation slides it to) and the home page's.
            // Rows: the tree's header and the names header (35), the options header (35), the panels.
            LayoutRoot.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(475) });
            LayoutRoot.ColumnDefinitions.Add(new ColumnDefinition());
            LayoutRoot.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            LayoutRoot.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            LayoutRoot.RowDefinitions.Add(new RowDefinition());

            Grid_Left_Header = Named(new Grid(), "Grid_Left_Header");
            Grid_Border_Left = Named(new Border(), "Grid_Border_Left");
            GLH_Navigate = Named(new Label(), "GLH_Navigate");
            Grid_Border_Left.Child = GLH_Navigate;
            Fill(Grid_Left_Header, Grid_Border_Left);

            Grid_Left = Named(new Grid(), "Grid_Left");
            Border_Left = Named(new Border(), "Border_Left");
            Nav_Tree = Named(new Tornevan.Tree.Tree.NavigatorTree(), "Nav_Tree");
            Border_Left.Child = Nav_Tree;
            Set_Up_Nav_Tree();
            Grid_Left_rectangle = Named(new Rectangle(), "Grid_Left_rectangle");
            lbl_Sort_Navigator = Named(new Label(), "lbl_Sort_Navigator");
            CSO = Named(new StackPanel(), "CSO");
            CSO.AddHandler(ToggleButton.CheckedEvent, new RoutedEventHandler(ChangeSortOrder));
            rbNoSort = Named(new RadioButton(), "rbNoSort");
            rbNoSort.Click += rb_change_Nav_Tree_bringintoview_Click;
            rbAscending = Named(new RadioButton(), "rbAscending");
            rbAscending.Click += rb_change_Nav_Tree_bringintoview_Click;
            rbDescending = Named(new RadioButton(), "rbDescending");
            rbDescending.Click += rb_change_Nav_Tree_bringintoview_Click;
            Fill(CSO, rbNoSort, rbAscending, rbDescending);
            btn_Window_Size = Named(new Button(), "btn_Window_Size");
            btn_Window_Size.Click += btn_Window_Size_Click;
            lblSearchfor = Named(new Label(), "lblSearchfor");
            SearchBox = Named(new TextBox(), "SearchBox");
            SearchBox.TextChanged += SearchBox_TextChanged;
            SearchBox.PreviewTextInput += SearchBox_PreviewTextInput;
            btnFindDeck = Named(new Button(), "btnFindDeck");
            btnFindDeck.Click += SelectItem;
            Label_Search_Feedback = Named(new Label(), "Label_Search_Feedback");
            Fill(Grid_Left, Border_Left, Grid_Left_rectangle, lbl_Sort_Navigator, CSO, btn_Window_Size,
                lblSearchfor, SearchBox, btnFindDeck, Label_Search_Feedback);
            // The tree and its header slide from the left edge. The tree fills Grid_Left above a
            // strip 140 high that holds the sort radios and the search.
            foreach (Grid tree_part in new[] { Grid_Left_Header, Grid_Left })
            {
                tree_part.HorizontalAlignment = HorizontalAlignment.Left;
                tree_part.Width = 475;
            }
            Grid_Left.RowDefinitions.Add(new RowDefinition());
            Grid_Left.RowDefinitions.Add(new RowDefinition { Height = new GridLength(140) });
            foreach (UIElement below in new UIElement[] { Grid_Left_rectangle, lbl_Sort_Navigator, CSO, btn_Window_Size, lblSearchfor, SearchBox, btnFindDeck, Label_Search_Feedback })
            {
                Cell(below, 1, 0);
            }
            Place(lbl_Sort_Navigator, 10, 8);
            Place(CSO, 60, 12);
            Place(btn_Window_Size, 400, 8, 60, 25);
            Place(lblSearchfor, 10, 70);
            Place(Label_Search_Feedback, 150, 70);
            Place(SearchBox, 10, 100, 300, 25);
            Place(btnFindDeck, 320, 100, 90, 25);

            Grid_HomePage_Display_Header = Named(new Grid(), "Grid_HomePage_Display_Header");
            Menu_Header_Grid = Named(new Grid(), "Menu_Header_Grid");
            HPFirst_Label_Border = Named(new Border(), "HPFirst_Label_Border");
            HPFirst_Label = Named(new Label(), "HPFirst_Label");
            HPFirst_Label_Border.Child = HPFirst_Label;
            HPSecond_Label_Border = Named(new Border(), "HPSecond_Label_Border");
            HPSecond_Label = Named(new Label(), "HPSecond_Label");
            HPSecond_Label_Border.Child = HPSecond_Label;
            HPThird_Label_Border = Named(new Border(), "HPThird_Label_Border");
            HPThird_Label = Named(new Label(), "HPThird_Label");
            HPThird_Label_Border.Child = HPThird_Label;
            Fill(Menu_Header_Grid, HPFirst_Label_Border, HPSecond_Label_Border, HPThird_Label_Border);
            // The term, course and deck names side by side in three equal columns.
            for (int i = 0; i < 3; i++)
            {
                Menu_Header_Grid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            Cell(HPSecond_Label_Border, 0, 1);
            Cell(HPThird_Label_Border, 0, 2);
            Fill(Grid_HomePage_Display_Header, Menu_Header_Grid);

            // Home page options
            Grid_HomePage = Named(new Grid(), "Grid_HomePage");
            Grid_HomePage_Header = Named(new Grid(), "Grid_HomePage_Header");
            Border_Homepage_Header = Named(new Border(), "Border_Homepage_Header");
            GHH_Options = Named(new Label(), "GHH_Options");
            Border_Homepage_Header.Child = GHH_Options;
            Fill(Grid_HomePage_Header, Border_Homepage_Header);

            Homepage_Border = Named(new Border(), "Homepage_Border");
            Homepage_Menu_Options = Named(new ScrollViewer(), "Homepage_Menu_Options");
            Options_Grid = Named(new Grid(), "Options_Grid");
            Library_Options_Grid = Named(new Grid(), "Library_Options_Grid");

            _Add_Term = MetroButton("Add_Term", Button_Add_Term_Click,
                out Metro_Border_Add_Term, out Metro_Border_Add_Term_Grid, out Metro_Border_Add_Term_Label, out Metro_Border_Add_Term_Image);
            Fill(Library_Options_Grid, _Add_Term);

            Term_Options_Grid = Named(new Grid(), "Term_Options_Grid");
            _Edit_Term = MetroButton("Edit_Term", Button_Edit_Term_Click,
                out Metro_Border_Edit_Term, out Metro_Border_Edit_Term_Grid, out Metro_Border_Edit_Term_Label, out Metro_Border_Edit_Term_Image);
            _Delete_Term = MetroButton("Delete_Term", Button_Delete_Term_Click,
                out Metro_Border_Delete_Term, out Metro_Border_Delete_Term_Grid, out Metro_Border_Delete_Term_Label, out Metro_Border_Delete_Term_Image);
            _Add_Course = MetroButton("Add_Course", Button_Add_Course_Click,
                out Metro_Border_Add_Course, out Metro_Border_Add_Course_Grid, out Metro_Border_Add_Course_Label, out Metro_Border_Add_Course_Image);
            Fill(Term_Options_Grid, _Edit_Term, _Delete_Term, _Add_Course);

            Course_Options_Grid = Named(new Grid(), "Course_Options_Grid");
            _Edit_Course = MetroButton("Edit_Course", Button_Edit_Course_Click,
                out Metro_Border_Edit_Course, out Metro_Border_Edit_Course_Grid, out Metro_Border_Edit_Course_Label, out Metro_Border_Edit_Course_Image);
            _Delete_Course = MetroButton("Delete_Course", Button_Delete_Course_Click,
                out Metro_Border_Delete_Course, out Metro_Border_Delete_Course_Grid, out Metro_Border_Delete_Course_Label, out Metro_Border_Delete_Course_Image);
            _Add_Deck = MetroButton("Add_Deck", Button_Add_Deck_Click,
                out Metro_Border_Add_Deck, out Metro_Border_Add_Deck_Grid, out Metro_Border_Add_Deck_Label, out Metro_Border_Add_Deck_Image);
            Fill(Course_Options_Grid, _Edit_Course, _Delete_Course, _Add_Deck);

            Deck_Options_Grid = Named(new Grid(), "Deck_Options_Grid");
            _Edit_Deck = MetroButton("Edit_Deck", Button_Edit_Deck_Click,
                out Metro_Border_Edit_Deck, out Metro_Border_Edit_Deck_Grid, out Metro_Border_Edit_Deck_Label, out Metro_Border_Edit_Deck_Image);
            _Delete_Deck = MetroButton("Delete_Deck", Button_Delete_Deck_Click,
                out Metro_Border_Delete_Deck, out Metro_Border_Delete_Deck_Grid, out Metro_Border_Delete_Deck_Label, out Metro_Border_Delete_Deck_Image);
            _AED_Cards = MetroButton("AED_Cards", Button_AED_Cards_Click,
                out Metro_Border_AED_Cards, out Metro_Border_AED_Cards_Grid, out Metro_Border_AED_Cards_Label, out Metro_Border_AED_Cards_Image);
            _Manual_Mode = MetroButton("Manual_Mode", Button_Manual_Mode_Click,
                out Metro_Border_Manual_Mode, out Metro_Border_Manual_Mode_Grid, out Metro_Border_Manual_Mode_Label);
            _Auto_Mode = MetroButton("Auto_Mode", Button_Auto_Mode_Click,
                out Metro_Border_Auto_Mode, out Metro_Border_Auto_Mode_Grid, out Metro_Border_Auto_Mode_Label);
            _SA_Test = MetroButton("SA_Test", Button_SA_Test_Click,
                out Metro_Border_SA_Test, out Metro_Border_SA_Test_Grid, out Metro_Border_SA_Test_Label);
            _Random_Test = MetroButton("Random_Test", Button_Random_Test_Click,
                out Metro_Border_Random_Test, out Metro_Border_Random_Test_Grid, out Metro_Border_Random_Test_Label);
            _Create_WAV = MetroButton("Create_WAV", Button_Create_WAV_Click,
                out Metro_Border_Create_WAV, out Metro_Border_Create_WAV_Grid, out Metro_Border_Create_WAV_Label);
            Fill(Deck_Options_Grid, _Edit_Deck, _Delete_Deck, _AED_Cards, _Manual_Mode, _Auto_Mode,
                _SA_Test, _Random_Test, _Create_WAV);

            // The four options grids lie over each other and Set_Homepage_Header_Based_On_Selected_Item
            // shows one. Each shows its tiles three to a row at one size; a tile's border fills it,
            // resting at the margin Pulse_Tile takes to none.
            foreach (Grid options in new[] { Library_Options_Grid, Term_Options_Grid, Course_Options_Grid, Deck_Options_Grid })
            {
                for (int i = 0; i < options.Children.Count; i++)
                {
                    Button tile = Place((Button)options.Children[i], 15 + i % 3 * 185, 15 + i / 3 * 135, 170, 120);
                    tile.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                    tile.VerticalContentAlignment = VerticalAlignment.Stretch;
                    ((Border)tile.Content).Margin = new Thickness(MW_Const.Metro_pulse_value);
                }
            }
            Fill(Options_Grid, Library_Options_Grid, Term_Options_Grid, Course_Options_Grid, Deck_Options_Grid);
            Homepage_Menu_Options.Content = Options_Grid;
            Homepage_Border.Child = Homepage_Menu_Options;
            Fill(Grid_HomePage, Grid_HomePage_Header, Homepage_Border);
            // The options header fills the top 35 of Grid_HomePage (LayoutRoot's second row), the
            // tiles' border the rest.
            Grid_HomePage_Header.VerticalAlignment = VerticalAlignment.Top;
            Grid_HomePage_Header.Height = 35;
            Homepage_Border.Margin = new Thickness(0, 35, 0, 0);

            // Add an entry
            Add_TCD = Named(new Grid(), "Add_TCD");
            lblAddDirections_1 = Named(new Label(), "lblAddDirections_1");
            tbAddTCDName = Named(new TextBox(), "tbAddTCDName");
            tbAddTCDName.PreviewTextInput += tbAddTCDName_PreviewTextInput;
            Add_Entry_Info = Named(new Label(), "Add_Entry_Info");
            Add_Entry_Info.MouseEnter += Add_Edit_Entry_Info_MouseEnter;
            Add_Entry_Info.MouseLeave += Add_Edit_Entry_Info_MouseLeave;
            btnAddSave = Named(new Button(), "btnAddSave");
            btnAddSave.Click += btnAddSave_Click;
            btnAddCancel = Named(new Button(), "btnAddCancel");
            btnAddCancel.Click += btnAddCancel_Click;
            Fill(Add_TCD, lblAddDirections_1, tbAddTCDName, Add_Entry_Info, btnAddSave, btnAddCancel);
            // The places of the edit panel's term layout; Add_New_Setup puts
            // Add_Edit_TCD_Info_Message under the name box at (87, 92) as that layout does.
            Place(lblAddDirections_1, 1, 10);
            Place(tbAddTCDName, 88, 50, 290, 30);
            Place(Add_Entry_Info, 382, 48);
            Place(btnAddSave, 120, 100, 110, 30);
            Place(btnAddCancel, 257, 100, 110, 30);

            // Edit an entry
            Edit_TCD = Named(new Grid(), "Edit_TCD");
            lblEditDirections_1 = Named(new Label(), "lblEditDirections_1");
            lblEditDirections_2 = Named(new Label(), "lblEditDirections_2");
            comboBoxEdit = Named(new ComboBox(), "comboBoxEdit");
            // The rows are the TermCourse list the load methods set as the DataContext; a row
            // whose enableit is "no" cannot be picked, and one whose boldit is "yes" is bold.
            comboBoxEdit.SetBinding(ItemsControl.ItemsSourceProperty, new Binding());
            var comboBoxEditItemStyle = new Style(typeof(ComboBoxItem));
            comboBoxEditItemStyle.Triggers.Add(new DataTrigger { Binding = new Binding("enableit"), Value = "no", Setters = { new Setter(IsEnabledProperty, false) } });
            comboBoxEditItemStyle.Triggers.Add(new DataTrigger { Binding = new Binding("boldit"), Value = "yes", Setters = { new Setter(FontWeightProperty, FontWeights.Bold) } });
            comboBoxEdit.ItemContainerStyle = comboBoxEditItemStyle;
            Edit_TCD_Line_1 = Named(new Line(), "Edit_TCD_Line_1");
            lblEditDirections_3 = Named(new Label(), "lblEditDirections_3");
            tbEditTCDName = Named(new TextBox(), "tbEditTCDName");
            tbEditTCDName.PreviewTextInput += tbEditTCDName_PreviewTextInput;
            Edit_Entry_Info = Named(new Label(), "Edit_Entry_Info");
            Edit_Entry_Info.MouseEnter += Add_Edit_Entry_Info_MouseEnter;
            Edit_Entry_Info.MouseLeave += Add_Edit_Entry_Info_MouseLeave;
            Edit_TCD_Line_2 = Named(new Line(), "Edit_TCD_Line_2");
            btnEditSave = Named(new Button(), "btnEditSave");
            btnEditSave.Click += btnEditSave_Click;
            btnEditCancel = Named(new Button(), "btnEditCancel");
            btnEditCancel.Click += btnEditCancel_Click;
            Fill(Edit_TCD, lblEditDirections_1, lblEditDirections_2, comboBoxEdit, Edit_TCD_Line_1,
                lblEditDirections_3, tbEditTCDName, Edit_Entry_Info, Edit_TCD_Line_2, btnEditSave, btnEditCancel);
            // The course and deck layout: the directions and the combo on top, then the name,
            // its info mark and the buttons at the margins Edit_Additional_Setup_For_Course_or_Deck
            // gives them. The term layout hides the top part and moves the rest up into it.
            Place(lblEditDirections_1, 1, 10);
            Place(lblEditDirections_2, 1, 40);
            Place(comboBoxEdit, 88, 80, 290, 30);
            Place(lblEditDirections_3, 1, 130);
            Place(tbEditTCDName, 88, 170, 290, 30);
            Place(Edit_Entry_Info, 382, 168);
            Place(btnEditSave, 120, 230, 110, 30);
            Place(btnEditCancel, 257, 230, 110, 30);

            // Delete an entry
            Delete_TCD = Named(new Grid(), "Delete_TCD");
            lblDeleteDirections_1 = Named(new Label(), "lblDeleteDirections_1");
            lblDeleteDirections_2 = Named(new Label(), "lblDeleteDirections_2");
            lblDeleteDirections_3 = Named(new Label(), "lblDeleteDirections_3");
            lblDeleteDirections_4 = Named(new Label(), "lblDeleteDirections_4");
            btnDeleteDelete = Named(new Button(), "btnDeleteDelete");
            btnDeleteDelete.Click += btnDeleteDelete_Click;
            btnDeleteCancel = Named(new Button(), "btnDeleteCancel");
            btnDeleteCancel.Click += btnDeleteCancel_Click;
            Fill(Delete_TCD, lblDeleteDirections_1, lblDeleteDirections_2, lblDeleteDirections_3,
                lblDeleteDirections_4, btnDeleteDelete, btnDeleteCancel);
            Place(lblDeleteDirections_1, 1, 10);
            Place(lblDeleteDirections_2, 1, 40);
            Place(lblDeleteDirections_3, 1, 70);
            Place(lblDeleteDirections_4, 1, 100);
            Place(btnDeleteDelete, 120, 140, 110, 30);
            Place(btnDeleteCancel, 257, 140, 110, 30);

            // Result message for add, edit and delete
            Grid_Message_TCD = Named(new Grid(), "Grid_Message_TCD");
            Grid_STCD_Message = Named(new Grid(), "Grid_STCD_Message");
            lbl_OpType = Named(new Label(), "lbl_OpType");
            lbl_TCD_Msg_Line_1 = Named(new Label(), "lbl_TCD_Msg_Line_1");
            lbl_TCD_Msg_Line_2 = Named(new Label(), "lbl_TCD_Msg_Line_2");
            btn_TCD_Msg_OK = Named(new Button(), "btn_TCD_Msg_OK");
            btn_TCD_Msg_OK.Click += btn_TCD_Msg_OK_Click;
            btn_TCD_Msg_OK.KeyDown += btn_TCD_Msg_OK_KeyDown;
            Fill(Grid_STCD_Message, Fill(new StackPanel(), lbl_OpType, lbl_TCD_Msg_Line_1, lbl_TCD_Msg_Line_2, btn_TCD_Msg_OK));
            // The message hangs from the top of its cell by the margin that
            // Set_Up_And_Display_Grid_Message_TCD gives it. lbl_OpType only keeps the code the OK
            // handler reads.
            Grid_STCD_Message.VerticalAlignment = VerticalAlignment.Top;
            lbl_OpType.Visibility = Visibility.Collapsed;
            Place(btn_TCD_Msg_OK, 5, 5, 80, 25);
            Fill(Grid_Message_TCD, Grid_STCD_Message);

            Add_Edit_TCD_Info_Message = Named(new Grid(), "Add_Edit_TCD_Info_Message");
            Add_Edit_TCD_Info_Border = Named(new Border(), "Add_Edit_TCD_Info_Border");
            Add_Edit_TCD_Info_1 = Named(new TextBox(), "Add_Edit_TCD_Info_1");
            Add_Edit_TCD_Info_2 = Named(new TextBox(), "Add_Edit_TCD_Info_2");
            Add_Edit_TCD_Info_3 = Named(new TextBox(), "Add_Edit_TCD_Info_3");
            Add_Edit_TCD_Info_Border.Child = Fill(new StackPanel(), Add_Edit_TCD_Info_1, Add_Edit_TCD_Info_2, Add_Edit_TCD_Info_3);
            Fill(Add_Edit_TCD_Info_Message, Add_Edit_TCD_Info_Border);
            Place(Add_Edit_TCD_Info_Message, 87, 92);

            // Full screen views
            Grid_Full_Screen_Header = Named(new Grid(), "Grid_Full_Screen_Header");
            Border_FS_Header = Named(new Border(), "Border_FS_Header");
            Label_FS_Header = Named(new Label(), "Label_FS_Header");
            Border_FS_Header.Child = Label_FS_Header;
            Metro_Close_FS_Button = Named(new Button(), "Metro_Close_FS_Button");
            Metro_Close_FS_Button.MouseEnter += Metro_Close_FS_Button_MouseEnter;
            Metro_Close_FS_Button.MouseLeave += Metro_Close_FS_Button_MouseLeave;
            Metro_Close_FS_Button.IsEnabledChanged += Metro_Close_FS_Button_IsEnabledChanged;
            Fill(Grid_Full_Screen_Header, Border_FS_Header, Metro_Close_FS_Button);
            // 35 high at the top, or pushed down 35 below the names strip by Setup_FS_Header; the
            // close button at its right end.
            Grid_Full_Screen_Header.VerticalAlignment = VerticalAlignment.Top;
            Grid_Full_Screen_Header.Height = 35;
            Metro_Close_FS_Button.HorizontalAlignment = HorizontalAlignment.Right;
            Metro_Close_FS_Button.Width = 80;
            Metro_Close_FS_Button.Margin = new Thickness(5);

            Grid_Full_Screen_TCD = Named(new Grid(), "Grid_Full_Screen_TCD");
            Border_FS_LCD = Named(new Border(), "Border_FS_LCD");
            Grid_LCD_Top = Named(new Grid(), "Grid_LCD_Top");
            Border_Cards_Course = Named(new Border(), "Border_Cards_Course");
            Grid_Cards_LCD_Labels = Named(new Grid(), "Grid_Cards_LCD_Labels");
            Left_TCD_Border = Named(new Border(), "Left_TCD_Border");
            lblTheLibrary = Named(new Label(), "lblTheLibrary");
            Left_TCD_Border.Child = lblTheLibrary;
            Middle_TCD_Border = Named(new Border(), "Middle_TCD_Border");
            lblTheCourse = Named(new Label(), "lblTheCourse");
            Middle_TCD_Border.Child = lblTheCourse;
            Right_TCD_Border = Named(new Border(), "Right_TCD_Border");
            lblTheDeck = Named(new Label(), "lblTheDeck");
            Right_TCD_Border.Child = lblTheDeck;
            Fill(Grid_Cards_LCD_Labels, Left_TCD_Border, Middle_TCD_Border, Right_TCD_Border);
            // The names strip is 35 high. The term and deck names take 319 at either end, and
            // Setup_FS_TCD_Names_And_Colors stretches the course name between them by Margin.
            Border_FS_LCD.VerticalAlignment = VerticalAlignment.Top;
            Border_FS_LCD.Height = 35;
            Left_TCD_Border.Width = 319;
            Left_TCD_Border.HorizontalAlignment = HorizontalAlignment.Left;
            Right_TCD_Border.Width = 319;
            Right_TCD_Border.HorizontalAlignment = HorizontalAlignment.Right;
            Border_Cards_Course.Child = Grid_Cards_LCD_Labels;
            Fill(Grid_LCD_Top, Border_Cards_Course);
            Border_FS_LCD.Child = Grid_LCD_Top;

            GAED_Control = Named(new Grid_Master_Cardlist_Control(), "GAED_Control");
            GMA_Control = Named(new Grid_Manual_Mode_Control(), "GMA_Control");

            Grid_SA_Level = Named(new Grid(), "Grid_SA_Level");
            Border_Grid_SA_Method = Named(new Border(), "Border_Grid_SA_Method");
            SAL_Control = Named(new Grid_SA_Level_Area_Control(), "SAL_Control");
            SAW_Control = Named(new Grid_SA_Work_Area_Control(), "SAW_Control");
            Fill(Grid_SA_Level, Border_Grid_SA_Method, SAL_Control, SAW_Control);

            Grid_Random_Method = Named(new Grid(), "Grid_Random_Method");
            Border_Grid_RT_Method = Named(new Border(), "Border_Grid_RT_Method");
            RTO_Control = Named(new Grid_RT_Options_Control(), "RTO_Control");
            RTT_Control = Named(new Grid_RT_Test_Control(), "RTT_Control");
            Fill(Grid_Random_Method, Border_Grid_RT_Method, RTO_Control, RTT_Control);

            GAD_Control = Named(new Grid_Audio_Deck_Control(), "GAD_Control");
            GSET_Control = Named(new Grid_Settings_Control(), "GSET_Control");
            GAB_Control = Named(new Grid_About_Control(), "GAB_Control");
            GUP_Control = Named(new Grid_Update_Options_Control(), "GUP_Control");
            this.Grid_Test_Control = Named(new Grid_Test_Control(), "Grid_Test_Control");
            this.Grid_Video_Control = Named(new Grid_Video_Control(), "Grid_Video_Control");

            // The test and video pages show only their own grid and the header, never
            // Grid_Full_Screen_TCD, so they sit beside it.
            Fill(Grid_Full_Screen_TCD, Border_FS_LCD, GAED_Control, GMA_Control, Grid_SA_Level, Grid_Random_Method,
                GAD_Control, GSET_Control, GAB_Control, GUP_Control);
            // The deck modes start under the names strip and the pushed-down header; the help
            // screens, the test and the video pages, whose header stays at the top, under the
            // header alone.
            foreach (FrameworkElement mode in new FrameworkElement[] { GAED_Control, GMA_Control, Grid_SA_Level, Grid_Random_Method, GAD_Control })
            {
                mode.Margin = new Thickness(0, 70, 0, 0);
            }
            foreach (FrameworkElement screen in new FrameworkElement[] { GSET_Control, GAB_Control, GUP_Control, this.Grid_Test_Control, this.Grid_Video_Control })
            {
                screen.Margin = new Thickness(0, 35, 0, 0);
            }

            Fill(LayoutRoot, Grid_Left_Header, Grid_Left, Grid_HomePage_Display_Header, Grid_HomePage,
                Add_TCD, Edit_TCD, Delete_TCD, Grid_Message_TCD, Add_Edit_TCD_Info_Message,
                Grid_Full_Screen_Header, Grid_Full_Screen_TCD, this.Grid_Test_Control, this.Grid_Video_Control);
            // The tree's header stays in the first cell. The add, edit, delete and message panels
            // share the cell under the options header, so the margins the code gives their
            // controls and Add_Edit_TCD_Info_Message count from one corner. The full-screen
            // header and pages lie over all of it.
            Cell(Grid_Left, 1, 0, 2, 1);
            Cell(Grid_HomePage_Display_Header, 0, 1);
            Cell(Grid_HomePage, 1, 1, 2, 1);
            foreach (UIElement panel in new UIElement[] { Add_TCD, Edit_TCD, Delete_TCD, Grid_Message_TCD, Add_Edit_TCD_Info_Message })
            {
                Cell(panel, 2, 1);
            }
            foreach (UIElement full_screen in new UIElement[] { Grid_Full_Screen_Header, Grid_Full_Screen_TCD, this.Grid_Test_Control, this.Grid_Video_Control })
            {
                Cell(full_screen, 0, 0, 3, 2);
            }

            // Closing progress
            Grid_For_Closing = Named(new Grid(), "Grid_For_Closing");
            Grid_Close_Message = Named(new Grid(), "Grid_Close_Message");
            About_Image = Named(new Image(), "About_Image");
            Status_line = Named(new Label(), "Status_line");
            PBar_Status_line = Named(new Label(), "PBar_Status_line");
            QNum = Named(new TextBlock(), "QNum");
            Close_ProgressBar = Named(new ProgressBar(), "Close_ProgressBar");
            Fill(Grid_Close_Message, Fill(new StackPanel(), About_Image, Status_line, PBar_Status_line, QNum, Close_ProgressBar));
            Place(Close_ProgressBar, 5, 5, 400, 20);
            Fill(Grid_For_Closing, Grid_Close_Message);

            // Error message
            Grid_Error_Message = Named(new Grid(), "Grid_Error_Message");
            ErrorHeader = Named(new Label(), "ErrorHeader");
            ErrorCode = Named(new Label(), "ErrorCode");
            Msg_Line_1 = Named(new Label(), "Msg_Line_1");
            Msg_Line_2 = Named(new Label(), "Msg_Line_2");
            Msg_Line_Help_Button = Named(new Label(), "Msg_Line_Help_Button");
            Hidden_error_value = Named(new Label(), "Hidden_error_value");
            btn_Msg_Help = Named(new Button(), "btn_Msg_Help");
            btn_Msg_Help.Click += btn_Shutdown_Msg_Help_Click;
            Msg_Line_OK_Button = Named(new Label(), "Msg_Line_OK_Button");
            btn_Msg_OK = Named(new Button(), "btn_Msg_OK");
            btn_Msg_OK.Click += btn_Shutdown_Msg_OK_Click;
            Fill(Grid_Error_Message, Fill(new StackPanel(), ErrorHeader, ErrorCode, Msg_Line_1, Msg_Line_2, Msg_Line_Help_Button,
                Hidden_error_value, btn_Msg_Help, Msg_Line_OK_Button, btn_Msg_OK));
            // Hidden_error_value only keeps the step code the OK and Help handlers read.
            Hidden_error_value.Visibility = Visibility.Collapsed;
            Place(btn_Msg_Help, 5, 0, 80, 25);
            Place(btn_Msg_OK, 5, 0, 80, 25);
            // The closing and error messages stand in the middle of the window.
            foreach (Grid message in new[] { Grid_Close_Message, Grid_Error_Message })
            {
                message.HorizontalAlignment = HorizontalAlignment.Center;
                message.VerticalAlignment = VerticalAlignment.Center;
            }

            // Floating panels
            Trial_Floating_Panel = Named(new Grid(), "Trial_Floating_Panel");
            Trial_Floating_Panel.MouseEnter += Trial_Floating_Panel_MouseEnter;
            TopUpArrow = Named(new Label(), "TopUpArrow");
            Fill(Trial_Floating_Panel, TopUpArrow);
            // Hangs below the header strip at the left; Set_Trial_Message_Label sets its height.
            Place(Trial_Floating_Panel, 0, 0, 300);

            Top_Floating_Panel = Named(new Grid(), "Top_Floating_Panel");
            Top_Floating_Panel.MouseEnter += Trial_Floating_Panel_MouseEnter;
            TGS_Border = Named(new Border(), "TGS_Border");
            Fill(Top_Floating_Panel, TGS_Border);

            Fill(GlobalLayout, GlobalLayoutBorder, FloatingHeader, focusedcontrol, LayoutRoot,
                Grid_For_Closing, Grid_Error_Message, Trial_Floating_Panel, Top_Floating_Panel);
            // The header, focusedcontrol and Top_Floating_Panel stay in the header strip; the
            // border, the closing and error panels lie over the whole window.
            Cell(LayoutRoot, 1, 0);
            Cell(Trial_Floating_Panel, 1, 0);
            foreach (UIElement over in new UIElement[] { GlobalLayoutBorder, Grid_For_Closing, Grid_Error_Message })
            {
                Cell(over, 0, 0, 2, 1);
            }
            Set_Starting_State();
            Content = GlobalLayout;

            EndInit();
        }

        /// <summary>
        /// Sets the element's Name and registers it in the window's name scope, so lookups by name
        /// find it. Registering the same name twice in one scope makes RegisterName throw.
        /// </summary>
        private T Named<T>(T element, string name) where T : FrameworkElement
        {
            element.Name = name;
            RegisterName(name, element);
            return element;
        }

        /// <summary>
        /// Adds the children in the order given and returns the panel, so a new StackPanel can be
        /// filled and passed straight into another Fill. A child that already has a parent cannot
        /// be added again.
        /// </summary>
        private static T Fill<T>(T panel, params UIElement[] children) where T : Panel
        {
            foreach (var child in children)
            {
                // In a StackPanel this order is the stacking order; in a Grid, later children are
                // drawn on top of earlier ones.
                panel.Children.Add(child);
            }
            return panel;
        }

        /// <summary>
        /// Puts an element at the top-left corner of its cell, moved in by left and top, the way
        /// the code moves the edit panel's controls by Margin. A size left out keeps the element's
        /// own size. The element is returned so the call can sit in an expression.
        /// </summary>
        private static T Place<T>(T element, double left, double top, double width = double.NaN, double height = double.NaN) where T : FrameworkElement
        {
            // Place overwrites both alignments and the whole margin, including zero right and
            // bottom. Any later change must come after the call, as with focusedcontrol, which is
            // set back to Right alignment once Place returns.
            element.HorizontalAlignment = HorizontalAlignment.Left;
            element.VerticalAlignment = VerticalAlignment.Top;
            element.Margin = new Thickness(left, top, 0, 0);
            // double.NaN is WPF's Auto size. Passing it also clears any size set before, so
            // Place(Trial_Floating_Panel, 0, 0, 300) leaves that panel's height free for code to
            // set later.
            element.Width = width;
            element.Height = height;
            return element;
        }

        /// <summary>
        /// Puts a child of a Grid in the row and column given, spanning rowSpan rows and
        /// columnSpan columns.
        /// </summary>
        private static void Cell(UIElement element, int row, int column, int rowSpan = 1, int columnSpan = 1)
        {
            // These attached values only take effect when the element's parent is a Grid. The
            // spans are always written, so a later call without spans resets them to 1. For
            // example, Cell(full_screen, 0, 0, 3, 2) covers all three rows and both columns of
            // LayoutRoot.
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            Grid.SetRowSpan(element, rowSpan);
            Grid.SetColumnSpan(element, columnSpan);
        }

        /// <summary>
        /// Builds a tile as a button that holds a border, which holds a grid, which holds a label.
        /// The button is registered as "_" + key and the inner parts as "Metro_Border_" + key plus
        /// a suffix. For key "Add_Term" that gives _Add_Term, Metro_Border_Add_Term,
        /// Metro_Border_Add_Term_Grid and Metro_Border_Add_Term_Label, matching the field names.
        /// The hover handlers are shared by every tile; only the Click handler differs.
        /// </summary>
        private Button MetroButton(string key, RoutedEventHandler click, out Border border, out Grid grid, out Label label)
        {
            var metroButton = Named(new Button(), "_" + key);
            metroButton.MouseEnter += Button_MouseEnter;
            metroButton.MouseLeave += Button_MouseLeave;
            metroButton.Click += click;
            border = Named(new Border(), "Metro_Border_" + key);
            grid = Named(new Grid(), "Metro_Border_" + key + "_Grid");
            label = Named(new Label(), "Metro_Border_" + key + "_Label");
            grid.Children.Add(label);
            border.Child = grid;
            // The border must be the button's direct content, because InitializeComponent casts
            // tile.Content to Border to set the tile's margin.
            metroButton.Content = border;
            return metroButton;
        }

        /// <summary>
        /// Builds the same tile as the overload above, then adds an image to its inner grid.
        /// </summary>
        private Button MetroButton(string key, RoutedEventHandler click, out Border border, out Grid grid, out Label label, out Image image)
        {
            var metroButton = MetroButton(key, click, out border, out grid, out label);
            image = Named(new Image(), "Metro_Border_" + key + "_Image");
            // The image is inserted at index 0, so it comes before the label in the grid and the
            // label is drawn over it.
            grid.Children.Insert(0, image);
            return metroButton;
        }
    }
}

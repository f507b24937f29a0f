/*
 * Exposes a fixed set of glyphs as read-only static properties, each built on every access from a
 * private constant. Constants that fit in one UTF-16 char become one-character strings through
 * char.ToString. The three code points above U+FFFF are stored as ints and go through
 * char.ConvertFromUtf32 instead. rock_bottom is the one member that returns an int rather than a
 * string.
 */
namespace icon_const
{
    public static class Icon_Constants
    {
        private const char first = '\u23ee'; // ⏮ first track ⏮

        private const char prev = '\u25c0'; // ◀ previous track ◀

        private const char next = '\u25b6'; // ▶ next track ▶

        private const char last = '\u23ed'; // ⏭ last track ⏭

        private const char up = '\u25b2'; //▲

        private const char down = '\u25bc'; //▼

        private const char registered = '\u00ae'; //®

        /// <summary>
        /// This value lies in the Unicode Private Use Area, so the glyph drawn depends on the font
        /// supplying it; the same holds for tag.
        /// </summary>
        private const char white_left_arrow = '\ue0c0';

        private const char thin_checkmark = '\u2713'; //✓

        private const char thin_x = '\u2717'; //✗

        private const char black_question_mark = '\u2753'; //❓

        /// <summary>
        /// Stored as int, not char, because 0x1F3A7 exceeds 0xFFFF, the largest value a single char
        /// can hold; folder and shopping_cart are stored this way for the same reason.
        /// </summary>
        private const int headphones = 0x1f3a7;

        private const int folder = 0x1f4c2;

        /// <summary>
        /// Same code point as down, so icon_down and icon_down_triangle return equal strings.
        /// </summary>
        private const char down_triangle = '\u25BC';

        private const char diamond = '\u25C6';

        private const char optn_left = '\u003c'; //<

        private const char optn_right = '\u003e'; //>

        private const char optn_up = '\u2227'; //∧

        private const char optn_down = '\u2228'; //∨

        private const int rb = 0;

        private const char black_circle = '\u25cf'; //●

        private const char letter_i = '\u0069'; //i

        private const char letter_black_rectangle = '\u25ac'; //▬

        private const char bullet_seperator = '\u2022'; //•

        private const char tag = '\ue1cb'; //tag

        private const int shopping_cart = 0x1f6d2;

        public static string icon_first => first.ToString();

        public static string icon_prev => prev.ToString();

        public static string icon_next => next.ToString();

        public static string icon_last => last.ToString();

        public static string icon_up => up.ToString();

        public static string icon_down => down.ToString();

        public static string icon_registered => registered.ToString();

        public static string icon_white_left_arrow => white_left_arrow.ToString();

        public static string icon_thin_checkmark => thin_checkmark.ToString();

        public static string icon_thin_x => thin_x.ToString();

        public static string icon_black_question_mark => black_question_mark.ToString();

        /// <summary>
        /// ConvertFromUtf32 encodes the code point as a surrogate pair, so the returned string has
        /// Length 2, unlike the single-char icons.
        /// </summary>
        public static string icon_headphones => char.ConvertFromUtf32(headphones);

        public static string icon_folder => char.ConvertFromUtf32(folder);

        public static string icon_down_triangle => down_triangle.ToString();

        public static string icon_diamond => diamond.ToString();

        public static string option_left => optn_left.ToString();

        public static string option_right => optn_right.ToString();

        public static string option_up => optn_up.ToString();

        public static string option_down => optn_down.ToString();

        /// <summary>
        /// Returns the constant unchanged, with no string conversion.
        /// </summary>
        public static int rock_bottom => rb;

        public static string icon_black_circle => black_circle.ToString();

        public static string icon_letter_i => letter_i.ToString();

        public static string tree_icon => letter_black_rectangle.ToString();

        public static string seperator => bullet_seperator.ToString();

        public static string icon_tag => tag.ToString();

        public static string icon_shopping_cart => char.ConvertFromUtf32(shopping_cart);
    }
}

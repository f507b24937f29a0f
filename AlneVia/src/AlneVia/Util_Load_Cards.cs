using System.Collections.Generic;
using System.Linq;
using AlneVia.common_code.classes;

namespace AlneVia
{
    // Util - Loads the current deck's cards and the ordered list the screens show.
    public static class Util_Load_Cards
    {
        /// <summary>
        /// Reads the cards of MainWindow.deckid, in pos order, into MainWindow.cards and resets
        /// Number_Of_Cards and MaxCardSub (-1 for an empty deck).
        /// </summary>
        public static void Load_Card_Content_To_List()
        {
            MainWindow.cards = DB_Util.Get_List_Of_Cards_For_This_Deck(MainWindow.deckid);
            MainWindow.Number_Of_Cards = MainWindow.cards.Count;
            MainWindow.MaxCardSub = MainWindow.Number_Of_Cards - 1;
        }

        public static void Load_ocards_Ascending()
        {
            Load_ocards(MainWindow.cards.OrderBy(c => c.pos));
        }

        public static void Load_ocards_Descending()
        {
            Load_ocards(MainWindow.cards.OrderByDescending(c => c.pos));
        }

        public static void Load_ocards_Random_For_Manual_Mode()
        {
            Load_ocards(MainWindow.cards.OrderBy(c => c.manualshuffledpos));
        }

        public static void Load_ocards_Random_For_Auto_Mode()
        {
            Load_ocards(MainWindow.cards.OrderBy(c => c.autoshuffledpos));
        }

        /// <summary>
        /// The activation state after an activation, asked of the licensing class with the version
        /// GUID the activation window uses (Viviact); startup's
        /// MainWindow.Allocate_and_Retrieve_Flashcard_Cache passes its own GUID literal.
        /// </summary>
        public static bool load_flashcards()
        {
            wyDay.TurboActivate.TurboActivate activator = new wyDay.TurboActivate.TurboActivate(MW_Const.Global_TA_GUID, Util_Misc.Get_tafilepath());
            return Tornevan.XS.xstartup.Load_Flashcard_Cache(activator.IsActivated());
        }

        /// <summary>
        /// Refills MainWindow._ocards in place (the screens keep it as their data context).
        /// </summary>
        private static void Load_ocards(IEnumerable<Card> ordered_cards)
        {
            MainWindow._ocards.Clear();
            foreach (Card card in ordered_cards)
            {
                MainWindow._ocards.Add(new Ocard
                {
                    id = card.id,
                    qfragment = card.question,
                    afragment = card.answer,
                    pos = card.pos,
                    manualshuffledpos = card.manualshuffledpos,
                    autoshuffledpos = card.autoshuffledpos,
                    grade = card.saanswer,
                    certainty = card.sacertain,
                    codealpha = card.codealpha,
                    codenum = card.codenum,
                    deckcode = card.deckcode
                });
            }
        }
    }
}

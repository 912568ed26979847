/*
 * Holds the Polish and English instruction, credits and full-version texts as static strings and
 * returns each one re-flowed to a given character width. Each public getter passes its string to
 * alignToWith, which pulls tokens from getUnit one at a time and uses spaces to indent wrapped
 * lines. The strings use a small markup: '|' forces a line break, a raw CR or LF inside a
 * paragraph becomes one space, the spaces and tabs after a break set the indent that wrapped lines
 * return to, and single quotes print as double quotes. Nothing is cached, so every call re-flows
 * the whole text.
 */
using System;

namespace MetalStreamDemo
{
    public static class Texts
    {
        /// <summary>
        /// Returns the Polish instruction text wrapped to widthInChars; like every getter here, the
        /// result starts with a newline because each text opens with '|'.
        /// </summary>
        public static string getPolInfoText(int widthInChars)
        {
            return alignToWith(sInfoTextPL, widthInChars);
        }

        public static string getEngInfoText(int widthInChars)
        {
            return alignToWith(sInfoTextENG, widthInChars);
        }

        public static string getPolCreditsText(int widthInChars)
        {
            return alignToWith(sCreditsTextPOL, widthInChars);
        }

        public static string getEngCreditsText(int widthInChars)
        {
            return alignToWith(sCreditsTextENG, widthInChars);
        }

        public static string getPolFullVersionText(int widthInChars)
        {
            return alignToWith(sFullVersionPOL, widthInChars);
        }

        public static string getEngFullVersionText(int widthInChars)
        {
            return alignToWith(sFullVersionENG, widthInChars);
        }

        /// <summary>
        /// Wraps text at unit boundaries so lines fit widthInChars where possible, with wrapped
        /// lines starting at the paragraph indent. Example, width 20, text "|    abc def ghi jkl
        /// mno|": the four spaces set an indent of 4, words and spaces fill to column 20 with the
        /// space after jkl, and mno (20 + 3 &gt; 20) wraps, giving "\n    abc def ghi jkl \n
        /// mno\n". The space written before the wrap stays at the end of the earlier line.
        /// </summary>
        private static string alignToWith(string text, int widthInChars)
        {
            // Read position in text; getUnit advances it, and the space branch rewinds it after a
            // look-ahead.
            int i = 0;

            string result = "";

            // Output columns used on the current line, indent spaces included.
            int charsInLine = 0;

            string unit = getUnit(text, ref i);

            // Indent width of the current paragraph; it grows only while isFirstInLine is true and
            // goes back to 0 at each '|'.
            int firstPosInLine = 0;

            // Starts true, so spaces before the first word of the text also count as indent. While
            // it is true, charsInLine always equals firstPosInLine, because spaces and tabs raise
            // both together and a wrap clears the flag.
            bool isFirstInLine = true;

            while (unit != null)
            {
                // Source line breaks are soft: inside a paragraph they become a space, so
                // "na\r\n\tnumerycznym" reads "na numerycznym" once the look-ahead below swallows
                // the \n and the tab; right after a '|' they become an empty unit that matches no
                // branch and is dropped.
                if (unit == "\r" || unit == "\n")
                {
                    unit = isFirstInLine ? "" : " ";
                }

                // The quote is its own unit and goes through the word branch as a one-character
                // word, so a wrap can separate it from the word it encloses.
                if (unit == "'")
                {
                    unit = '"'.ToString();
                }

                // '|' is the only hard break: it ends the line and resets the indent, so the next
                // paragraph takes its indent from its own leading spaces or tabs.
                if (unit == "|")
                {
                    result += "\n";

                    charsInLine = 0;

                    firstPosInLine = 0;

                    isFirstInLine = true;
                }
                else
                {
                    if (unit == "\t")
                    {
                        // A tab takes four columns; if they do not fit, the line wraps to the
                        // indent first and the tab is then written on the new line, leaving that
                        // line at firstPosInLine plus 4.
                        if (charsInLine + 4 > widthInChars)
                        {
                            charsInLine = firstPosInLine;

                            result = result + "\n" + spaces(firstPosInLine);

                            isFirstInLine = false;
                        }

                        result += "    ";

                        charsInLine += 4;

                        if (isFirstInLine)
                        {
                            firstPosInLine += 4;
                        }
                    }
                    else if (unit == " ")
                    {
                        // A space that would pass the width is not written; the wrap takes its
                        // place. With widthInChars of 0 or less every space becomes a wrap.
                        if (charsInLine + 1 > widthInChars)
                        {
                            charsInLine = firstPosInLine;

                            result = result + "\n" + spaces(firstPosInLine);

                            isFirstInLine = false;
                        }
                        else
                        {
                            result += " ";

                            charsInLine++;
                        }

                        // In the leading run each space adds one column of indent, so "|    -
                        // item" gives an indent of 4 and wrapped lines line up under the dash.
                        if (isFirstInLine)
                        {
                            firstPosInLine++;
                        }
                        else
                        {
                            // After a space inside a paragraph, all following whitespace units
                            // (spaces, tabs, CR, LF) are read ahead and skipped, and i is restored
                            // to the first unit that is not whitespace. Runs of whitespace, such
                            // as a source line break plus the next line's indentation, thus
                            // collapse into this single space. A '|', comma or quote is not
                            // whitespace, so it stops the skip.
                            int j = i;

                            string nextUnit = getUnit(text, ref i);

                            while (nextUnit != null && nextUnit.Length == 1 && Char.IsWhiteSpace(nextUnit[0]))
                            {
                                j = i;

                                nextUnit = getUnit(text, ref i);
                            }

                            // j always holds the position just before nextUnit, so nextUnit stays
                            // unread for the main loop; at the end of text i is left at
                            // text.Length and the loop ends.
                            i = j;
                        }
                    }
                    else if (unit.Length > 0)
                    {
                        // The check happens before writing, so a word never straddles lines. A
                        // comma is its own unit, so a line may start with a comma. A word too long
                        // for a line that holds only its indent stays on that line.
                        if (charsInLine > firstPosInLine && charsInLine + unit.Length > widthInChars)
                        {
                            // Given the invariant on isFirstInLine, a wrap here only happens after
                            // something has been written past the indent; it resets the column to
                            // the indent and writes a newline plus that many spaces.
                            charsInLine = firstPosInLine;

                            result = result + "\n" + spaces(firstPosInLine);
                        }

                        result += unit;

                        charsInLine += unit.Length;

                        // The first word ends the leading run and fixes the indent for the rest of
                        // the paragraph.
                        isFirstInLine = false;
                    }
                }

                unit = getUnit(text, ref i);
            }

            // Empty text yields an empty string. Spaces after the last '|' are kept as indent, so
            // for widths of 4 or more sInfoTextPL's result ends with four spaces.
            return result;
        }

        /// <summary>
        /// Builds n spaces by repeated concatenation; n of 0 or less gives an empty string.
        /// </summary>
        private static string spaces(int n)
        {
            string result = "";

            for (int i = 0; i < n; i++)
            {
                result += " ";
            }

            return result;
        }

        /// <summary>
        /// Tokenizer for alignToWith: returns the unit starting at i and moves i past it, or
        /// returns null once i reaches the end. Each whitespace character, comma, '|' and single
        /// quote is a one-character unit; any other run of characters up to the next of those is
        /// one word. So "Stokes`a." stays one unit, since backticks are not delimiters, and "item,"
        /// gives "item" and then ",".
        /// </summary>
        private static string getUnit(string text, ref int i)
        {
            if (i >= text.Length)
            {
                return null;
            }

            if (Char.IsWhiteSpace(text[i]) || text[i] == ',' || text[i] == '|' || text[i] == '\'')
            {
                i++;

                return text[i - 1].ToString();
            }

            string result = "";

            // This condition must mirror the check above: a character that ended a word here
            // without being returned there would make getUnit return "" without moving i, and
            // alignToWith would loop forever.
            while (i < text.Length && !Char.IsWhiteSpace(text[i]) && text[i] != ',' && text[i] != '|' && text[i] != '\'')
            {
                result += text[i];

                i++;
            }

            return result;
        }

        /// <summary>
        /// Polish instruction text in the markup alignToWith reads. Each '|' is a hard break, so
        /// "|\r\n" on its own gives an empty line. The four spaces or tab written after a '|'
        /// become that paragraph's hanging indent. A literal that ends in "\r\n" without '|' simply
        /// continues the paragraph.
        /// </summary>
        static string sInfoTextPL = "" +
"|I N S T R U K C J A.|\r\n" +
"|\r\n" +
"1. Wstęp.| \r\n" +
"|\r\n" +
"\tAplikacja Fluid Lore 3D Free to trójwymiarowa demonstracja symulacji mechaniki płynów polegającej na\r\n" +

"\tnumerycznym rozwiązywaniu w czasie rzeczywistym równań opisujących tę mechanikę, czyli tzw. równań Navier`a-Stokes`a.\r\n" +

"\tAby możliwe było osiągnięcie zadowalającej wydajności algorytmu, w programie zastosowano mocno uproszczone wersje tych równań.\r\n" +

"\tSymulowana ciecz jest umieszczona w przeźroczystym pojemniku i działa na nią siła o kierunku zależnym od przechylenia smartfona/tabletu.\r\n" +
"\tTzn. ciecz przepływa w tą stronę, w którą przechylone jest urządzenie. Aktualny kierunek działania siły ciężkości na ciecz przedstawia\r\n" +
"\tzielona strzałka umieszczona u góry ekranu.|\r\n" +
"\tW pojemniku oprócz cieczy mogą znajdować się ścianki, żródła cieczy, oraz kratki odpływowe, którymi to ciecz wypływa z pojemnika.|\r\n" +
"\tPewna ilość ustawień przestrzennych elementów w pojemniku jak i pewna ilość wyglądów cieczy zostały wstępnie zdefiniowana w programie. \r\n" +
"\tMożliwa jest również zmiana tła na jakim prezentowana jest animacja.|\r\n" +

"|\r\n" +

"2. Wejście do menu głównego aplikacji.|\r\n" +
"|\r\n" +

"    W prawym dolnym rogu ekranu znajduje się przycisk oznaczony trzema kropkami, poprzez który otwiera się menu aplikacji.|\r\n" +
"|\r\n" +

"3. Menu.|\r\n" +
"|\r\n" +
"\tW menu dostępne są następujące funkcje:|\r\n" +
"|\r\n" +
"    'Pełna wersja aplikacji' - otwiera okno przedstawiające informację o pełnej wersji programu i umożliwia przejście do zakupienia jej.|\r\n" +
"|\r\n" +
"    'Switch to English language/Przełącz na język polski' - zmiana języka aplikacji.|\r\n" +
"|\r\n" +
"    'Uznania' - otwiera okno przedstawiające informacje o pochodzeniu zastosowanych w programie zasobów.|\r\n" +
"|\r\n" +
"\t'Rodzaje cieczy i układy przestrzenne' - wyświetla dwie listy ustawień:|\r\n" +
"|\r\n" +
"\t\t- 'Rodzaje cieczy' - jest to lista kilku różnych wyglądów i właściwości cieczy,|\r\n" +
"| \r\n" +
"        - 'Układy' - jest to lista kilku różnych konfiguracji przestrzennych elementów w pojemniku.|\r\n" +
"|\r\n" +
"    Powyższe ustawienia zostają aplikowane natychmiast po dotknięciu któregoś z przycisków na którejkolwiek z list.|\r\n" +
"|\r\n" +
"    'Włącz/wyłącz ruch kamery' - włączenie/wyłączenie wahadłowego ruchu kamery.|\r\n" +
"|\r\n" +
"    'Następne tło' - przejście do kolejnego tła.|\r\n" +
"|\r\n" +

"    '>>>' - zamknięcie menu głównego i przejście z powrotem do trybu pełnoekranowego.|\r\n" +

"|\r\n" +

"|\r\n" +

"4. Uwagi.|\r\n" +

"|\r\n" +

"4.1. Sterowanie kierunkiem siły ciężkości.|\r\n" +

"|\r\n" +
"    Kierunkiem siły ciężkości działającej na ciecz steruje się poprzez przechylanie smartfona / tabletu. Ponadto, chwilowo kierunek ten można\r\n" +
"    również zmienić poprzez przeciągnięcie palcem po ekranie w wybranym kierunku. Aktualny kierunek siły przedstawia zawsze zielona strzałka u góry ekranu.\r\n" +
"    Jej dotknięcie powoduje ustawienie jej mniej-więcej w kierunku prostopadłym do dna pojemnika niezależnie od\r\n" +
"    tego jak przechylony jest smartfon/tablet w danej chwili. Umożliwia to zabawę z programem w różnych pozycjach ciała: np. na siędząco - gdy trzymamy smartfon mniej-wiecej poziomo\r\n" +
"    oraz na leżąco, gdy trzymamy go bardziej pionowo.|\r\n" +
"|\r\n" +

"4.2. Zasady rządzące przepływem cieczy.|\r\n" +
"|\r\n" +
"    Ciecz wpływa do pojemnika ze wszystkich źródeł jednocześnie, dopóki nie zostanie przekroczony maksymalny poziom cieczy w pojemniku który wynosi ok. 1/2 jego objętości.\r\n" +

"    Po osiągnięciu tego poziomu, źródła przestają dostarczać ciecz. Jednak gdy ciecz napotka na kratkę wypływową, to znika w jej wnętrzu, a ubytek ten jest natychmiast\r\n" +

"    rekompensowany przez wypływ ze źródeł. Czyli gdy w pojemniku znajdują się równocześnie źródła i kratki odpływowe, to ciecz płynie od źródeł do kratek w sposób ciągły,\r\n" +

"\tchyba że siła ciążenia jest tak skierowana, że ciecz nie styka się żadną kratką odpływową. Wtedy po osiagnięciu maksymalnej ilości cieczy, źródła przestają działać,\r\n" +

"    mimo że obecne są kratki odpływowe.|\r\n" +
"    Dotknięcie przycisku 'R' (widocznego tylko w trybe pełnoekranowym) powoduje usunięcie cieczy z pojemnika.|\r\n" +
"|\r\n" +

"4.3. Drenowanie baterii.|\r\n" +
"|\r\n" +
"    Ze względu na to, że aplikacja obciąża procesor prawie maksymalnie jak to możliwe, smartfon/tablet może znacznie się nagrzewać oraz szybko wyczerpywać\r\n" +

"    baterię. Dlatego w czasie dłuższej zabawy z programem najlepiej podpiąć urządzenie do ładowarki.|\r\n" +

"    W niektórych urządzeniach, w przypadku rozładowania baterii poniżej kilkunastu procent jej pojemności, włącza się tryb oszczędzania baterii, co\r\n" +

"    często skutkuje znacznym obniżeniem wydajności procesora, a tym samym można zaobserwować duży spadek liczby klatek na sekundę (FPS) generowanych\r\n" +

"    przez aplikację. Oznacza to irytująco niski poziom komfortu odczuwany podczas zabawy z aplikacją. W takim przypadku najpierw naładuj urządzenie.|\r\n" +

"    ";

        /// <summary>
        /// English instruction text in the same markup; the menu labels in single quotes are shown
        /// with double quotes.
        /// </summary>
        static string sInfoTextENG = "" +
"|I N S T R U C T I O N.|\r\n" +
"|\r\n" +
"1. Introduction.|\r\n" +
"|\r\n" +
"    The Fluid Lore 3D Free application is a three dimensional fluid mechanics simulation demo, which is based on numerical solving of equations describing this mechanics.\r\n" +
"    These equations are called Navier-Stokes equations, and to achieve enough computation performance - in the application only a strongly simplified version of those equations were used.\r\n" +
"    A simulated fluid is set in a transparent container, and a force applies on it. A direction of this force depends on a tilt of a smartphone/tablet. This means that the fluid flows \r\n" +
"    in the direction in which the device is tilted. Current direction of that force presents a green arrow on the top of the screen.|\r\n" +

"    In the container besides the fluid, walls can be placed, fluid sources and drainage grates, through which the fluid flows out of the container.|\r\n" +
"    There are several spatial configurations of elements in the container defined in the application. Also several looks of the fluid can be choosen be the user.\r\n" +
"    And also there is a possibility in the application to change the background of the animation.|\r\n" +
"|\r\n" +
"2. Opening the application menu.|\r\n" +
"|\r\n" +
"    In the right bottom corner of the screen there is a button with three dots, with which the user can open the menu.|\r\n" +
"|\r\n" +
"3. Menu.|\r\n" +
"|\r\n" +
"    In the menu there are the following options available:|\r\n" +

"|\r\n" +

"    'Full version of the app' - shows informations about full version of the application and allows to buy it.|\r\n" +
"|\r\n" +
"    'Switch to English language/Przełącz na język polski' - switches between English and Polish languages.|\r\n" +
"|\r\n" +
"    'Credits' - opens the window displaying information about third party`s resources used in the application.|\r\n" +
"|\r\n" +
"    'Fluid kinds and spatial layouts' - allows to choose one of the following settings:|\r\n" +
"|\r\n" +
"        - 'Fluid kinds' - this is a list of several looks and kinds of the fluid.|\r\n" +
"|\r\n" +
"        - 'Layouts' - this is a list of several spatial configurations of elements in the fluid container.|\r\n" +
"|\r\n" +
"    Those settings are applied immediately after touching one of buttons from any list.|\r\n" +
"|\r\n" +
"    'Turn camera movement on/off' - allows to turn on/off a swinging move of the camera.|\r\n" +
"|\r\n" +
"    'Next environment' - allows to move to the next environment background.|\r\n" +
"|\r\n" +
"    '>>>' - closes the main menu and goes back to the full screen mode.|\r\n" +
"|\r\n" +
"|\r\n" +
"4. Remarks.|\r\n" +
"|\r\n" +
"4.1. Controlling direction of gravity force.|\r\n" +
"|\r\n" +
"    The direction of gravity force working on the fluid is controlled by a smartphone/tablet tilting. Also temporary that direction can be changed by dragging on the screen \r\n" +
"    in desired direction. Current direction of that force is always shown by the green arrow at the top of the screen. When user touches this arrow, then it always sets its direction\r\n" +
"    more or less perpendicular to the container`s bottom, independently of how the device is tilted at the moment. This gives a possibility to play with the aplication in various\r\n" +
"    body positions, for example sitting down - when user holds the smatphone/tablet more or less horizontally, or lying down, when user holds the device more vertically.|\r\n" +
"|\r\n" +

"4.2. Fluid flow rules.|\r\n" +

"|\r\n" +

"    The fluid flows out from all the sources simultaneously, until a fluid quantity limit in the container is reached. This limit is about 1/2 of the container volume. \r\n" +

"    After reaching this limit, the sources stop to deliver the fluid. But when the fluid encounters the drainage grate, then it vanishes in the grille, and the loss is immediately\r\n" +

"    compensated by flowing out of the sources. So when there are fluid sources and drainage grates together present in the container, then the fluid flows from sources to grilles \r\n" +

"    continuously, unless the gravity force works in such direction that the fluid doesn`t contact with drainage grates. In this case after reaching the fluid limit, sources stop working,\r\n" +

"    despite of the fact that drainage grates are present.|\r\n" +

"    Touching a 'R' button (which is visible only in the full screen mode) removes the fluid from the container.|\r\n" +

"|\r\n" +

"4.3. Battery draining.|\r\n" +
"|\r\n" +
"    Because of that the application loads a device CPU to the maximum, the device can heat very much and the battery can discharge very quickly. Therefore when playing with the application\r\n" +
"    for long time, it`s better to plug the device into charger. In some devices, when its battery charge status is below about 15%, a power saving mode is activated and this results in\r\n" +
"    significant decreasing of CPU performance. This can be observed as a big decrease of FPS generated by the application, and the level of comfort of using the application is very low. In such\r\n" +
"    a situation please charge a device.|\r\n" +
"";

        /// <summary>
        /// English credits. The wide leading spaces on some lines become their indent, and the
        /// spaces inside the longer web paths are wrap points like any other space. The final
        /// "\r\n" after the last '|' comes at a line start and is dropped.
        /// </summary>
        static string sCreditsTextENG = "" +
"|C R E D I T S.|\r\n" +
"|\r\n" +

"The Fluid Lore 3D Free application - fluid mechanics simulation demo.|\r\n" +
"|\r\n" +
"          Author: Jan Kowalski.|\r\n" +
"      Contact: contact@mail.example|\r\n" +
"|\r\n" +
"|\r\n" +
"This application is built on Xamarin framework.|\r\n" +
"|\r\n" +
"|\r\n" +
"The application uses for rendering the UrhoSharp engine, which is a C# and Xamarin port of the Urho3D - great cross-platform 2D and 3D game engine:|\r\n" +
"|\r\n" +
"    urho3d.github.io|\r\n" +
"|\r\n" +
"    docs.microsoft.com/pl-pl/xamarin/ graphics-games/urhosharp/|\r\n" +
"|\r\n" +
"|\r\n" +

"Also the application uses some third party textures/photos which are copyrighted by:|\r\n" +

"|\r\n" +
"    texturify.com|\r\n" +
"    www.textures.com|\r\n" +
"    pixabay.com|\r\n" +
"    www.turbosquid.com|\r\n" +

"|\r\n" +

"One of cubemap environmental textures used in the application is created and copyrighted by Marek Nowicki, aka Maro (http://www.texture-artist.example).\r\n" +

"This texture is licensed under Creative Commons Attribution 3.0 Unported License\r\n" +

"(https://creativecommons.org/ licenses/by/3.0/) and it is presented below:|\r\n" +

"|\r\n" +

"    Perea Beach 2 (http://www.texture-artist.example/ index.php?page=Textures&ID=112)|\r\n" +

"|\r\n" +

"No changes were made to those textures.|\r\n" +

"|\r\n" +

"|\r\n" +
"I thank my parents, especially my mother for their support when working on the application.|\r\n" +
"|\r\n" +
"|\r\n" +
"|\r\n" +
"|\r\n" +
"\r\n";

        /// <summary>
        /// Polish credits; "|\r\n|\r\n" in one literal gives two breaks, just as two separate
        /// literals would. "| \r\n" leaves a line holding a single space, because that space is
        /// taken as indent.
        /// </summary>
        static string sCreditsTextPOL = "" +
"|C R E D I T S.|\r\n" +
"|\r\n" +

"Aplikacja Fluid Lore 3D Free - demonstracja symulacji mechaniki cieczy.|\r\n" +

"|\r\n" +

"          Autor: Jan Kowalski.|\r\n" +

"      Kontakt: contact@mail.example|\r\n" +

"|\r\n|\r\n" +

"Ta aplikacja zbudowana jest na framework`u Xamarin.|\r\n" +

"|\r\n" +

"|\r\n" +

"Aplikacja używa do renderowania silnika UrhoSharp, który jest portem dla platformy Xamarin i C# silnika Urho3D - świetnego, wieloplatformowego silnika gier 2D i 3D.| \r\n" +

"|\r\n" +
"    urho3d.github.io|\r\n" +
"|\r\n" +
"    docs.microsoft.com/pl-pl/xamarin/ graphics-games/urhosharp/|\r\n" +
"|\r\n" +
"|\r\n" +

"W aplikacji wykorzystano tekstury/zdjęcia, których prawa autorskie należą do następujących podmiotów:|\r\n" +

"|\r\n" +
"    texturify.com|\r\n" +
"    www.textures.com|\r\n" +
"    pixabay.com|\r\n" +
"    www.turbosquid.com|\r\n" +

"|\r\n" +

"|\r\n" +

"Jedna z tekstur sześciennych wykorzystanych w aplikacji została stworzona przez Marek`a Nowicki`ego, aka Maro (http://www.texture-artist.example).\r\n" +

"Jest on właścicielem praw autorskich do tej tekstury. Jest ona wydana pod licencją 'Creative Commons Attribution 3.0 Unported Licence'\r\n" +

"(https://creativecommons.org/ licenses/by/3.0/). Oto ta tekstura:|\r\n" +

"|\r\n" +

"    Perea Beach 2 (http://www.texture-artist.example/ index.php?page=Textures&ID=112)|\r\n" +

"|\r\n" +

"Tekstury te nie były modyfikowane.|\r\n" +

"|\r\n" +

"|\r\n" +
"Dziękuję moim rodzicom, a w szczególności mojej mamie za wsparcie podczas pracy nad programem.|\r\n" +
"|\r\n" +
"|\r\n" +
"|\r\n" +
"|\r\n";

        /// <summary>
        /// English full-version text; the list items start with four spaces and a dash, so their
        /// wrapped lines align under the dash.
        /// </summary>
        static string sFullVersionENG = "" +

"|The invitation to buy the full version of the Fluid Lore 3D application.|\r\n" +
"|\r\n" +

"The full version of the application contains following additional features:|\r\n" +

"|\r\n" +
"1. A possibility to set different looks of the fluid, what can be achieved by:|\r\n" +
"|\r\n" +
"    - adjusting of degree of fluid transparency.|\r\n" +
"|\r\n" +
"    - adjusting of degree of reflection of a light which falls on a fluid surface (or it is an adjusting of so called Fresnel reflection factor).|\r\n" +
"|\r\n" +
"    - adjusting of degree of fluid refraction (refraction of a light going through the fluid).|\r\n" +
"|\r\n" +
"    - adjusting of fluid colors intensity.|\r\n" +
"|\r\n" +
"    - giving the fluid a look of colored patterns, which change when fluid flows.|\r\n" +
"|\r\n" +
"    - choosing one of the several kinds of these colored patters.|\r\n" +
"|\r\n" +
"Those above mentioned settings give the user a possibility to give the fluid an unique appearance, which sometimes make a great impression of extremely beautiful \r\n" +
"and realistically behaving fluid.|\r\n" +
"|\r\n" +
"2. A possibility to design any spatial compositions (layouts) of walls, fluid sources and drainage grates. It gives the user wide possibilities to design unique and sometimes\r\n" +
"very sophisticated fluid flow paths.|\r\n" +
"|\r\n" +
"3. A possibility to save any number of fluids looks and spatial compositions created by the user. Those saved settings, the user can restore anytime by an one touch.|\r\n" +
"|\r\n" +
"4. Much more predefined fluid looks and spatial configurations are available.|\r\n" +
"|\r\n" +
"5. Additionaly there is a possibility to switch the application to simulate a more thick fluid then the standard one.|\r\n" +
"|\r\n" +
"6. A possibility to adjust the application to the specificity of CPU installed in the user`s device:|\r\n" +
"|\r\n" +
"    - there is a possibility to set the number of threads that compute the simulation, according to the number of active CPU cores,|\r\n" +
"|\r\n" +
"    - and also there is a possibility to increase or decrease a size of the fluid container in which the simulation is performed, which gives a possibility to adjust \r\n" +
"    the application to the CPU compute power.|\r\n" +
"|\r\n" +
"7. Much more backgrounds are avaiable.|\r\n" +
"|\r\n" +
"So if you consider the full version worthy buying, please touch the 'Go to shop' button.|\r\n" +
"|\r\n" +
"";

        /// <summary>
        /// Polish full-version text; it ends with "|\r\n" and an empty literal, so the result ends
        /// with a newline.
        /// </summary>
        static string sFullVersionPOL = "" +
"|Zaproszenie do nabycia pełnej wersji aplikacji Fluid Lore 3D.|\r\n" +
"|\r\n" +
"Pełna wersja aplikacji zawiera następujące dodatkowe funkcje:|\r\n" +
"|\r\n" +

"1. Możliwość nadawania cieczy różnorakich wyglądów poprzez:|\r\n" +
"|\r\n" +
"    - regulowanie stopnia przeźroczystości cieczy.|\r\n" +

"|\r\n" +

"    - regulowanie stopnia w jakim ciecz odbija padające na jej powierzchnię światło (czyli regulowanie tzw. współczynnika odbicia Fresnela).|\r\n" +

"|\r\n" +

"    - regulowanie stopnia załamywania światła przez ciecz (refrakcji).|\r\n" +

"|\r\n" +

"    - regulowanie intensywności kolorów cieczy.|\r\n" +

"|\r\n" +

"    - nadanie cieczy wygladu kolorowych, mieniących się wraz z przepływem strug.|\r\n" +

"|\r\n" +

"    - możliwość wyboru jednej spośród kilku rodzajów kolorowych strug.|\r\n" +

"|\r\n" +

"Te wyżej wymienione ustawienia dają możliwość nadania cieczy unikalnych wyglądów, które nieraz dają wspaniałe wrażenia niezwykle pięknej i realistycznie zachowującej się cieczy.|\r\n" +

"|\r\n" +

"2. Możliwość zaprojektowania dowolnej przestrzennej kompozycji (układu) ścianek, źródeł cieczy i kratek zlewowych w ramach pojemnika. Daje to bardzo duże możliwości \r\n" +
"definiowania róznorakich, nawet bardzo wyrafinowanych ścieżek przepływu cieczy.|\r\n" +
"|\r\n" +
"3. Możliwość zapamiętania dowolnej ilości stworzonych przez użytkownika wyglądów cieczy jak i kompozycji przestrzennych w pamięci urządzenia. Zapamiętane w ten sposób ustawienia\r\n" +
"można w kaźdej chwili przywrócić jednym dotknięciem palca.|\r\n" +
"|\r\n" +
"4. Dostępna jest znacznie większa ilość predefiniowanych ustawień dotyczących zarówno wyglądu cieczy, jak i układów przestrzennych.|\r\n" +
"|\r\n" +
"5. Dodatkowo możliwe jest przełączenie aplikacji na symulowanie nieco gęstszej cieczy w stosunku do standardowej.|\r\n" +
"|\r\n" +
"6. Możliwość dostosowania aplikacji do specyfiki CPU w posiadanym urządzeniu. Po pierwsze możliwe jest ustawienie na stałe ilości wątków, \r\n" +
"które obliczają symulację, adekwatnie do ilości aktywnych rdzeni procesora (CPU), a po drugie możliwe jest zmniejszenie lub zwiększenie rozmiarów pojemnika w których symulowana \r\n" +
"jest ciecz, co daje możliwość dostosowania się do mocy obliczeniowej (wydajności) procesora.|\r\n" +
"|\r\n" +
"7. Dostępnych jest również znacznie więcej teł, które stanowią scenę na kórej odbywa się symulacja.|\r\n" +
"|\r\n" +
"Jeśli więc uznasz, że warto zakupić pełną wersję, dotknij przycisk 'Idź do sklepu'.|\r\n" +

"|\r\n" +
"";
    }
}

/*
 * Builds and switches the on-screen menus of the fluid demo with the Urho GUI. The screens are a
 * start button in the bottom-right corner, a right-hand main menu, lists of presets and saves, and
 * modal text, question and toast windows. Each screen is rebuilt from scratch inside
 * mMainContainer, whose children are disposed before every rebuild, while mLeftContainer holds the
 * restart or info button. Reference sizes for a 1920x1080 screen are scaled to the real screen by
 * convertX and convertY. A modal window disables every other element and blocks mouse and touch
 * input to the scene until setModal(false) restores the recorded state.
 */
using System;
using System.Collections.Generic;
using Urho;
using Urho.Resources;
using Urho.Gui;

using MetalStreamDemo.Data;

namespace MetalStreamDemo {
    /// <summary>
    /// Owns the menu GUI for one FluidSimulationDemo. The app's Graphics, UI, Input and
    /// ResourceCache must already be usable when it is constructed, because the constructor reads
    /// the screen size and builds the start screen at once.
    /// </summary>
    public class Menus
    {
        /// <summary>
        /// Values stored in activeMenu. isActive treats None and Start as "no menu open", and the
        /// screens built here set Start, Main, Presets or Saves.
        /// </summary>
        public enum MenuId {
            None,
            Start,
            Main,
            More,
            Presets,
            Saves,
            Design,
            Object,
            GlobalParams,
            NameProvidingWindow,
            ComputeCapacity,
            ThreadsCount
        }

        #region references to objects of other classes
        /// <summary>
        /// Collaborators passed to the constructor and kept for the object's lifetime. The app
        /// handles camera, pause, language and input dispatch. The C++ interface is read for engine
        /// parameters and asked to remove fluid. The design manager loads and edits fluids and
        /// layouts, and the data manager lists the stored entries.
        /// </summary>
        FluidSimulationDemo mApp;
        CppInterface mCppInterface;
        DesignManager mDesignManager;
        MetalStreamDemo.Data.DataManager mDataManager;
        #endregion references to objects of other classes

        public MenuId activeMenu { get; set; } = MenuId.None;
        public Language lang { get; set; } = Language.English;

        /// <summary>
        /// Changed only through setModal. While it is true, the input handlers in init drop clicks,
        /// moves and touches, and createMainMenu, openText and openAllSettings return without doing
        /// anything.
        /// </summary>
        public bool isInModalMode { get; set; } = false;
        /// <summary>
        /// Two views over lang. Assigning false to isEng selects Polish, and assigning false to
        /// isPol selects English, so any lang other than English reads as Polish through isEng.
        /// </summary>
        private bool isEng {
            get {
                return (lang == Language.English);
            }
            set {
                lang = (value == true) ? Language.English : Language.Polish;
            }
        }

        private bool isPol {
            get {
                return (lang == Language.Polish);
            }
            set {
                lang = (value == true) ? Language.Polish : Language.English;
            }
        }

        /// <summary>
        /// Camera distance tied to the visible screen: 0 for the start screen, 1 for the main menu,
        /// 2 for the settings lists. Setting 0 passes zero vectors, and 1 and 2 pass the matching
        /// offset pair. Any other value is stored but leaves the camera where it is.
        /// </summary>
        int mAwayView = 0;
        public int awayView {
            get {
                return mAwayView;
            }
            set {
                mAwayView = value;
                if (mAwayView == 0) {
                    mApp.changeCameraDistanceAnLookAtPoint(new Vector3(), new Vector3());
                }
                else if (mAwayView == 1) {
                    mApp.changeCameraDistanceAnLookAtPoint(CAMERA_MOVE_AWAY_FIRST_OFFSET, CAMERA_LOOK_AT_POINT_FIRST_OFFSET);
                }
                else if (mAwayView == 2) {
                    mApp.changeCameraDistanceAnLookAtPoint(CAMERA_MOVE_AWAY_SECOND_OFFSET, CAMERA_LOOK_AT_POINT_SECOND_OFFSET);
                }
            }
        }


        /// <summary>
        /// True while a real menu is open. The start screen (Start) and the state before the first
        /// build (None) both count as inactive.
        /// </summary>
        public bool isActive
        {
            get {
                return (activeMenu != MenuId.None && activeMenu != MenuId.Start);
            }
        }

        /// <summary>
        /// The order of steps matters. The screen size must be read before any convertX call. Font
        /// sizes must be set before init, because init calls createButton, which uses FONT_SIZE.
        /// init must run before createStartingButton, because it creates both containers.
        /// MAIN_MENU_WIDTH is read only by createMainMenu, which runs later from the start button,
        /// so setting it last is enough.
        /// </summary>
        public Menus(FluidSimulationDemo urhoApp, CppInterface mainManager, DesignManager designManager, MetalStreamDemo.Data.DataManager dataManager)
        {
            mApp = urhoApp;
            mCppInterface = mainManager;
            mDesignManager = designManager;
            mDataManager = dataManager;

            // Layout numbers in this class are written for a 1920x1080 reference screen and scaled
            // to the actual window. On 1280x720, for example, convertX(400) gives 266 and
            // FONT_SIZE becomes 17 (26/1920*1280 = 17.33, truncated).
            mRefScreenWidth = 1920;
            mRefScreenHeight = 1080;
            mScreenWidth = mApp.Graphics.Width;
            mScreenHeight = mApp.Graphics.Height;

            MAX_MENU_WIDTH = convertX(400);
            FONT_SIZE = convertX(26);
            // TEXT_FONT_SIZE reuses the constant 40 as a reference pixel size, so it equals
            // convertX(40), which is 40 at 1920 wide.
            TEXT_FONT_SIZE = convertX(TEXT_WIDTH_IN_CHARS);
            QUESTION_FONT_SIZE = convertX(32);

            init();
            createStartingButton();
            MAIN_MENU_WIDTH = convertX(250);
        }

        int mRefScreenWidth;
        int mRefScreenHeight;
        int mScreenWidth;
        int mScreenHeight;

        int FONT_SIZE;
        int TEXT_FONT_SIZE;
        int QUESTION_FONT_SIZE;
        int MAX_MENU_WIDTH;
        int MAIN_MENU_WIDTH;
        /// <summary>
        /// Passed to the Texts getters as the wrapping width. The same number also serves as the
        /// reference text font size and as the prompt height of the small question window.
        /// </summary>
        const int TEXT_WIDTH_IN_CHARS = 40;

        /// <summary>
        /// Scales a reference x-size in proportion to the screen width. The float cast keeps
        /// refX/1920 from collapsing to 0 under integer division, and the cast back to int
        /// truncates toward zero. Example: convertX(150) on a 1280-wide screen is 150/1920*1280 =
        /// 100.
        /// </summary>
        int convertX(int refX) {
            return ((int) ((float) refX / mRefScreenWidth * mScreenWidth));
        }

        /// <summary>
        /// Vertical counterpart of convertX, measured against 1080. For example, convertY(25) on a
        /// 720-high screen gives 16 (16.67 truncated).
        /// </summary>
        int convertY(int refY) {
            return ((int) ((float) refY / mRefScreenHeight * mScreenHeight));
        }

        // GUI elements:
        UIElement mMainContainer;
        /// <summary>
        /// mMainContainer holds whichever menu screen is shown, anchored to the right.
        /// mLeftContainer holds the restart or info button in the bottom-left corner, so that
        /// button can be cleared or shrunk without touching the menu.
        /// </summary>
        UIElement mLeftContainer;

        Button mStartButton;
        Button mInfoButton;
        Button mRestartButton;

        /// <summary>
        /// Three windows tracked separately: mWindow for yes/no questions, mInfoWindow for
        /// scrolling text and mToastWindow for messages. Each is null while closed, and
        /// isInMenuArea relies on that for the first two.
        /// </summary>
        Window mWindow = null;
        Window mInfoWindow = null;
        Window mToastWindow = null;

        Button mMoveXZSwitchButton = null;
        Button mMoveYSwitchButton = null;
        Button mResizeXZSwitchButton = null;
        Button mResizeYSwitchButton = null;
        Button mRotateXSwitchButton = null;
        Button mRotateYSwitchButton = null;
        Button mRotateZSwitchButton = null;

        Button mFirstAlgorithmButton = null;
        Button mSecondAlgorithmButton = null;

        Button mUltraFastDevButton = null;
        Button mVeryFastDevButton = null;
        Button mFastDevButton = null;
        Button mNormalDevButton = null;
        Button mSlowDevButton = null;
        Button mSlowerDevButton = null;
        Button mVerySlowDevButton = null;

        Button mAutoThreadsButton = null;
        Button m2ThreadsButton = null;
        Button m3ThreadsButton = null;
        Button m4ThreadsButton = null;
        Button m5ThreadsButton = null;
        Button m6ThreadsButton = null;
        Button m7ThreadsButton = null;
        Button m8ThreadsButton = null;
        Button m9ThreadsButton = null;
        Button m10ThreadsButton = null;

        Button mLanguageButton = null;

        Button mSaveButton_nativeObjDestroingWalkoaround = null;

        /// <summary>
        /// setHighlightColor applies this colour to mark the selected option. mNormalButtonColor is
        /// read from a styled button in init and restores the default look.
        /// </summary>
        Color mHighlightColor_topLeft = new Color(0.4f, 1.0f, 0.6f, 1.0f);
        Color mNormalButtonColor;

        // UI root
        UIElement mUI_root;

        /// <summary>
        /// Camera offset pairs used by awayView: the first pair for the main menu, the second,
        /// farther pair for the wide settings lists.
        /// </summary>
        Vector3 CAMERA_MOVE_AWAY_FIRST_OFFSET = new Vector3(1.12f, -0.7f, -1.05f);
        Vector3 CAMERA_LOOK_AT_POINT_FIRST_OFFSET = new Vector3(-0.4f, 0.0f, 0.2f);
        Vector3 CAMERA_MOVE_AWAY_SECOND_OFFSET = new Vector3(1.4f, -1.125f, -1.575f);
        Vector3 CAMERA_LOOK_AT_POINT_SECOND_OFFSET = new Vector3(-0.6f, 0.0f, 0.0f);
       
        /// <summary>
        /// Attaches the default UI style to the root so that SetStyleAuto on later elements finds
        /// its look. It then adds both containers, shows the mouse and hooks the input events.
        /// </summary>
        void init() {
            Graphics graphics = mApp.Graphics;
            ResourceCache cache = mApp.ResourceCache;

            mUI_root = mApp.UI.Root;
            XmlFile xmlStyle = cache.GetXmlFile("UI/DefaultStyle.xml");
            mUI_root.SetDefaultStyle(xmlStyle);
            mMainContainer = new UIElement();
            mUI_root.AddChild(mMainContainer);
            mLeftContainer = new UIElement();
            mUI_root.AddChild(mLeftContainer);

            mApp.Input.SetMouseVisible(true, false);

            // Each handler forwards input to the scene only outside modal mode. This way a press
            // on a question or info window does not also act on the simulation behind it.
            mApp.Input.MouseButtonDown += args => {
                if (!isInModalMode) {
                    mApp.dispatchClick(args);
                }
            };

            mApp.Input.MouseMoved += args => {
                if (!isInModalMode) {
                    mApp.dispatchMouseMove(args);
                }
            };

            mApp.Input.TouchBegin += args => {
                if (!isInModalMode) {
                    mApp.dispatchTouch(args);
                }
            };

            mApp.Input.TouchMove += args => {
                if (!isInModalMode) {
                    mApp.dispatchTouchMove(args);
                }
            };

            // 'normal' Color for buttons
            Button btn = createButton("???", 1);
            // A throwaway button with the default style supplies the top-left corner colour, which
            // becomes the normal button colour. The button is disposed right away, and the first
            // createStartingButton clears the main container in any case.
            mNormalButtonColor = btn.GetColor(Corner.TopLeft);
            btn.Dispose();

        }

        /// <summary>
        /// Depth-first teardown. It always takes the first child, because RemoveChild shrinks
        /// Children, and loops until none remain. Each child's subtree is emptied before that child
        /// is removed, and an element with no children is left unchanged.
        /// </summary>
        void disposeAllChildElements(UIElement el) {
            while (el.Children.Count > 0) {
                UIElement child = el.Children[0];
                disposeAllChildElements(child);
                el.RemoveChild(child);  // child deletes it's childs
            }
        }

        void disposeAllElementsInMainContainer() {
            disposeAllChildElements(mMainContainer);
        }

        /// <summary>
        /// Elements that were already disabled when a modal window opened. The re-enable pass
        /// leaves them disabled, so closing a window does not switch on controls that were off
        /// before it opened.
        /// </summary>
        List<UIElement> mDisabledElementsWhenModal = new List<UIElement>();

        /// <summary>
        /// Recursive walk over el's children that skips the modal window w and its whole subtree.
        /// When disabling, it records controls that are already disabled, and disables the rest.
        /// Button and slider Text children are greyed, and other containers are descended into.
        /// When enabling, any element not in the record is enabled and its button or slider text
        /// turned white. Recorded elements stay off, but recorded containers are still descended
        /// into so their enabled descendants come back.
        /// </summary>
        void setEnabledOnChildrenForModalSetting(UIElement el, bool enabled, Window w) {
            foreach (UIElement e in el.Children) {
                if (e != w) {
                    if (!enabled) {
                        if (e.Enabled == false) {
                            mDisabledElementsWhenModal.Add(e);
                            if (!(e is Button || e is Slider)) {
                                setEnabledOnChildrenForModalSetting(e, false, w);
                            }
                        }
                        else {
                            e.Enabled = false;
                            if (e is Button || e is Slider) {
                                foreach (UIElement cEl in e.Children) {
                                    if (cEl is Text) {
                                        cEl.SetColor(Color.Gray);
                                    }
                                }
                            }
                            else {
                                setEnabledOnChildrenForModalSetting(e, false, w);
                            }
                        }
                    }
                    else {
                        int index = mDisabledElementsWhenModal.IndexOf(e);
                        if (index < 0) {
                            e.Enabled = true;
                            if (e is Button || e is Slider) {
                                foreach (UIElement cEl in e.Children) {
                                    if (cEl is Text) {
                                        cEl.SetColor(Color.White);
                                    }
                                }
                            }
                            else {
                                setEnabledOnChildrenForModalSetting(e, true, w);
                            }
                        }
                        else {
                            if (!(e is Button || e is Slider)) {
                                setEnabledOnChildrenForModalSetting(e, true, w);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the walk from the UI root only when the state actually changes, so repeated calls
        /// with the same flag do nothing. The record is cleared before disabling, so it holds only
        /// this session, and cleared after enabling, so nothing carries over. isInModalMode changes
        /// last, after the walk.
        /// </summary>
        void setModal(Window w, bool modal) {
            if (modal != isInModalMode) {
                if (modal) {
                    mDisabledElementsWhenModal.Clear();
                }
                setEnabledOnChildrenForModalSetting(mUI_root, !modal, w);
                if (!modal) {
                    mDisabledElementsWhenModal.Clear();
                }
                isInModalMode = modal;
            }
        }

        /// <summary>
        /// Inclusive bounds test of a screen point against the menu container and the question and
        /// info windows, whichever exist. The left button container and the toast window are not
        /// part of the test.
        /// </summary>
        public bool isInMenuArea(int x, int y)
        {
            if (mMainContainer != null && x >= mMainContainer.CombinedScreenRect.Left && x <= mMainContainer.CombinedScreenRect.Right && y >= mMainContainer.CombinedScreenRect.Top && y <= mMainContainer.CombinedScreenRect.Bottom)
            {
                return true;
            }

            if (mWindow != null && x >= mWindow.CombinedScreenRect.Left && x <= mWindow.CombinedScreenRect.Right && y >= mWindow.CombinedScreenRect.Top && y <= mWindow.CombinedScreenRect.Bottom)
            {
                return true;
            }

            if (mInfoWindow != null && x >= mInfoWindow.CombinedScreenRect.Left && x <= mInfoWindow.CombinedScreenRect.Right && y >= mInfoWindow.CombinedScreenRect.Top && y <= mInfoWindow.CombinedScreenRect.Bottom)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a styled, fixed-width slider to the main container with a centred label. Range 1.0
        /// makes its values run from 0 to 1, so initVal is expected in that span.
        /// </summary>
        Slider createSlider(string text, int width, float initVal) {
            ResourceCache cache = mApp.ResourceCache;
            Font font = cache.GetFont("Fonts/Anonymous Pro.ttf");
            Slider slider = new Slider();
            mMainContainer.AddChild(slider);
            slider.SetStyleAuto();
            slider.SetFixedWidth(width);
            slider.Range = 1.0f;
            slider.Value = initVal;

            Text textEl = new Text();
            slider.AddChild(textEl);
            textEl.SetFont(font, FONT_SIZE);
            textEl.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Center);
            textEl.Value = text;
            return slider;
        }

        /// <summary>
        /// Builds a styled, fixed-width button whose only child is a centred Text. Callers later
        /// reach that Text as Children[0] to change the label or the font size. With addToContainer
        /// false, the caller must attach the button itself, as the left-container and list buttons
        /// do.
        /// </summary>
        Button createButton(string text, int width, bool addToContainer) {
            ResourceCache cache = mApp.ResourceCache;
            Font font = cache.GetFont("Fonts/Anonymous Pro.ttf");
            Button button = new Button();

            if (addToContainer) {
                mMainContainer.AddChild(button);
            }
            button.SetStyleAuto();
            button.SetFixedWidth(width);

            Text textEl = new Text();
            button.AddChild(textEl);
            textEl.SetFont(font, FONT_SIZE);
            textEl.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Center);
            textEl.Value = text;

            return button;
        }

        Button createButton(string text, int width) {
            return createButton(text, width, true);
        }

        /// <summary>
        /// The one-argument form passes true. Both forms add a horizontal, top-left aligned,
        /// fixed-width row to the main container.
        /// </summary>
        UIElement createSmallContainer(int width) {
            return createSmallContainer(width, true);
        }

        UIElement createSmallContainer(int width, bool addToContainer) {
            UIElement container = new UIElement();
            mMainContainer.AddChild(container);
            container.LayoutMode = LayoutMode.Horizontal;
            container.VerticalAlignment = VerticalAlignment.Top;
            container.HorizontalAlignment = HorizontalAlignment.Left;
            container.SetStyleAuto();
            container.SetFixedWidth(width);

            return container;
        }

        /// <summary>
        /// Enables or disables an element and recolours it: the normal colour with white children
        /// when on, a yellowish tint with dark grey children when off. Every child is recoloured,
        /// not just Text children.
        /// </summary>
        void enable(UIElement el, bool enabled) {
            el.Enabled = (enabled);
            if (enabled) {
                el.SetColor(mNormalButtonColor);
                foreach (UIElement textEl in el.Children) {
                    textEl.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
                }
            }
            else {
                el.SetColor(new Color(0.8f, 0.8f, 0.4f, 1.0f));
                foreach (UIElement textEl in el.Children) {
                    textEl.SetColor(new Color(0.4f, 0.4f, 0.4f, 1.0f));
                }
            }
        }

        /// <summary>
        /// Labels of built-in entries hold both languages as "English|Polish", split at the first
        /// '|'. Example: "Water|Woda" gives "Water" in English and "Woda" in Polish. A string
        /// without '|' is returned whole in either language, and "a|b|c" yields "b|c" in Polish.
        /// </summary>
        public string selectLang(string s) {
            int n = s.IndexOf('|');
            if (n < 0) {
                return s;
            }
            if (isEng) {
                return s.Substring(0, n);
            }
            else {
                return s.Substring(n + 1);
            }
        }

        /// <summary>
        /// Start screen. It clears the menu container and shrinks it to one square button in the
        /// bottom-right corner. Pressing that button builds the main menu, swaps the left restart
        /// button for the info button and stops the app's start-button animation.
        /// </summary>
        void createStartingButton() {
            int startButtonSize = convertX(150);   // possible repair // resoluion corresponding

            disposeAllElementsInMainContainer();
            mMainContainer.SetFixedSize(startButtonSize, startButtonSize);
            mMainContainer.LayoutMode = LayoutMode.Vertical;
            mMainContainer.VerticalAlignment = VerticalAlignment.Bottom;
            mMainContainer.HorizontalAlignment = HorizontalAlignment.Right;
            mMainContainer.SetPosition(0, 0);

            mStartButton = createButton("...", startButtonSize);
            
            mStartButton.SubscribeToPressed(e => {
                createMainMenu();
                showInfoButton();
                mApp.turnOffStartButtonAnimation();
            });

            // create restart button
            int questionMarkButtonSize = convertX(150);
            disposeAllChildElements(mLeftContainer);
            mLeftContainer.SetFixedSize(questionMarkButtonSize, questionMarkButtonSize);
            mLeftContainer.LayoutMode = LayoutMode.Vertical;
            mLeftContainer.VerticalAlignment = VerticalAlignment.Bottom;
            mLeftContainer.HorizontalAlignment = HorizontalAlignment.Left;
            mLeftContainer.SetPosition(0, 0);

            // The bottom-left restart button. Its label is enlarged to twice the normal font
            // through Children[0], which createButton guarantees is the Text.
            mRestartButton = createButton("R", questionMarkButtonSize, false);
            mLeftContainer.AddChild(mRestartButton);
            mRestartButton.Pressed += args => {
                restart();
            };
            Text restartButtonText = (Text) mRestartButton.Children[0];
            restartButtonText.SetFontSize(FONT_SIZE * 2);

            // Resets the camera to the zero offsets and marks the start screen, so isActive reads
            // false.
            awayView = 0;
            activeMenu = MenuId.Start;

        }

        /// <summary>
        /// The fluid is cleared straight through the C++ interface, with no confirmation question.
        /// </summary>
        void restart() {
            mCppInterface.removeFluid();
        }

        /// <summary>
        /// Sets the start button scale.
        /// </summary>
        /// <param name="scale">Scale.</param>
        /// <param name="textChangeTreshold"> scale above which the text "..." is replaced with the "Touch here" prompt in the current language </param>
        public void setStartButtonScale(float scale, float textChangeTreshold) {
            // Both the container and the button are resized, so the bottom-right anchor keeps the
            // grown button in the corner. At 1920 wide, scale 1.2 gives 180 px and font size 31
            // (1.2*26 = 31.2, truncated). Above textChangeTreshold the label becomes a two-line
            // prompt in the current language, otherwise it reads "...". mStartButton, created in
            // the constructor, must exist.
            int startButtonSize = convertX(150);   // possible repair // resoluion corresponding
            int startButtonSizeScaled = (int) (startButtonSize * scale);
            mMainContainer.SetFixedSize(startButtonSizeScaled, startButtonSizeScaled);
            mStartButton.SetFixedSize(startButtonSizeScaled, startButtonSizeScaled);
            Text text = (Text) mStartButton.Children[0];
            text.FontSize = (int) (scale * FONT_SIZE);
            if (scale > textChangeTreshold) {
                text.Value = isEng ? @"Touch
here" : @"Dotknij
tutaj";
            }
            else {
                text.Value = @"...";
            }
        }

        /// <summary>
        /// Full-version window: scrolling text plus Shop and Cancel buttons. It pauses the app and
        /// stays modal until a button is pressed. At 1920x1080 with the 250-wide main menu, it sits
        /// at (50,25), is 1920-100-250 = 1570 wide and 1030 high, and its scroll area is 880 high.
        /// </summary>
        void getFullAppVersion() {
            int posX = convertX(50);    // possible temporary repair
            int posY = convertY(25);
            int windowWidth = mApp.Graphics.Width - 2 * posX - mMainContainer.Width;
            int windowHeight = convertY(1080 - 2 * 25);
            int scrollViewHeight = convertY(1030 - 150);
            int vScrollWidth = MAX_MENU_WIDTH / 4;
            int buttonsYOffset = convertY(6);     // temporary repair

            Font textFont = mApp.ResourceCache.GetFont("Fonts/Anonymous Pro.ttf");

            mInfoWindow = mUI_root.CreateWindow();
            mInfoWindow.HorizontalAlignment = HorizontalAlignment.Left;
            mInfoWindow.VerticalAlignment = VerticalAlignment.Top;
            mInfoWindow.SetPosition(posX, posY);
            mInfoWindow.SetFixedWidth(windowWidth);
            mInfoWindow.SetFixedHeight(windowHeight);
            mInfoWindow.SetStyleAuto();
            mInfoWindow.Opacity = 0.75f;
            mInfoWindow.BlendMode = BlendMode.Replace;

            ScrollView scrollView = mInfoWindow.CreateScrollView();
            scrollView.SetStyleAuto();
            scrollView.VerticalScrollBar.SetFixedWidth(vScrollWidth);
            scrollView.SetFixedWidth(mInfoWindow.Width);
            scrollView.SetFixedHeight(scrollViewHeight);
            scrollView.SetPosition(0, 0);
            scrollView.ScrollBarsAutoVisible = true;
            Text infoText = new Text();
            scrollView.ContentElement = infoText;
            infoText.Value = (isEng) ? Texts.getEngFullVersionText(TEXT_WIDTH_IN_CHARS) : Texts.getPolFullVersionText(TEXT_WIDTH_IN_CHARS);
            infoText.SetFont(textFont, TEXT_FONT_SIZE);
            infoText.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Top);
            // Fixing the text height to rows times row pitch makes the scroll content as tall as
            // the whole text, so the scrollbar can reach the end.
            infoText.SetFixedHeight((int) ((infoText.RowHeight + infoText.RowSpacing) * infoText.NumRows));
            infoText.SetPosition(0, 0);

            // Shop Button
            Button closeInfoTextButton = new Button();
            mInfoWindow.AddChild(closeInfoTextButton);
            closeInfoTextButton.SetStyleAuto();
            closeInfoTextButton.HorizontalAlignment = HorizontalAlignment.Center;
            closeInfoTextButton.VerticalAlignment = VerticalAlignment.Bottom;
            // Button height is the space left below the scroll view minus four offsets:
            // 1030-880-24 = 126 at 1080 high.
            closeInfoTextButton.SetFixedSize(mInfoWindow.Width / 5, mInfoWindow.Height - scrollView.Height - (4 * buttonsYOffset));
            closeInfoTextButton.Opacity = (1.0f);

            Text closeInfoTextButtonText = new Text();
            closeInfoTextButton.AddChild(closeInfoTextButtonText);
            closeInfoTextButtonText.Value = (isEng) ? "Go to shop" : "Idź do sklepu";
            closeInfoTextButtonText.SetFont(textFont, FONT_SIZE);
            closeInfoTextButtonText.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Center);

            // Teardown order: leave modal mode first so the rest of the UI is re-enabled, then
            // empty and remove the window. The field is nulled so isInMenuArea stops counting the
            // window, and only then does the app resume and go to the shop.
            closeInfoTextButton.Pressed += args => {
                setModal(mInfoWindow, false);
                disposeAllChildElements(mInfoWindow);
                mInfoWindow.Remove();
                mInfoWindow.Dispose();
                mInfoWindow = null;
                mApp.resume();
                mApp.goToShop();
            };


            // Cancel Button
            Button cancelButton = new Button();
            mInfoWindow.AddChild(cancelButton);
            cancelButton.SetStyleAuto();
            cancelButton.HorizontalAlignment = HorizontalAlignment.Center;
            cancelButton.VerticalAlignment = VerticalAlignment.Bottom;
            cancelButton.SetFixedSize(mInfoWindow.Width / 5, mInfoWindow.Height - scrollView.Height - (4 * buttonsYOffset));
            cancelButton.Opacity = (1.0f);

            Text closeInfoTextButtonText1 = new Text();
            cancelButton.AddChild(closeInfoTextButtonText1);
            closeInfoTextButtonText1.Value = (isEng) ? "Cancel" : "Anuluj";
            closeInfoTextButtonText1.SetFont(textFont, FONT_SIZE);
            closeInfoTextButtonText1.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Center);

            // Horizontal arrangement of buttons:
            closeInfoTextButton.SetPosition(-(mInfoWindow.Width - closeInfoTextButton.Width - cancelButton.Width) / 3 / 2 - (closeInfoTextButton.Width / 2), -buttonsYOffset);
            // Both buttons are centre-anchored, and their offsets split the free width into three
            // equal gaps. Example: a 1570 window with two 314 buttons leaves 942, so each gap is
            // 314. Shop then sits 314 left of centre and Cancel 314 right, each 314 from its
            // window edge.
            cancelButton.SetPosition((mInfoWindow.Width - closeInfoTextButton.Width - cancelButton.Width) / 3 / 2 + (cancelButton.Width / 2), -buttonsYOffset);

            cancelButton.Pressed += args => {
                setModal(mInfoWindow, false);
                disposeAllChildElements(mInfoWindow);
                mInfoWindow.Remove();
                mInfoWindow.Dispose();
                mInfoWindow = null;
                mApp.resume();
            };

            // Pause and modal mode come after all controls exist. The window's own buttons are
            // then left enabled, because the disable walk skips the window with its whole subtree.
            mApp.pause();
            setModal(mInfoWindow, true);
        }

        /// <summary>
        /// Rebuilds the main menu on the right: full screen height, MAIN_MENU_WIDTH wide, one
        /// button per row. It does nothing while a modal window is open. It is called again after a
        /// language switch to redraw every label.
        /// </summary>
        void createMainMenu() {
            if (isInModalMode) {
                return;
            }
            disposeAllElementsInMainContainer();
            mMainContainer.SetFixedSize(MAIN_MENU_WIDTH, mApp.Graphics.Height);
            mMainContainer.LayoutMode = LayoutMode.Vertical;
            mMainContainer.VerticalAlignment = VerticalAlignment.Top;
            mMainContainer.HorizontalAlignment = HorizontalAlignment.Right;
            mMainContainer.SetPosition(0, 0);

            Button moreButton = createButton(isEng ? @"Full version
 of the app" : @"Pełna wersja
 aplikacji", MAIN_MENU_WIDTH);
            moreButton.SubscribeToPressed(e => {
                getFullAppVersion();
            });
            setHighlightColor(moreButton);  // this line could be temporary

            // The label is in the language that pressing will switch to. The press flips lang,
            // passes it to the app and rebuilds the whole menu with the new labels.
            mLanguageButton = createButton(isEng ? @"Przełącz na
język polski" : @"Switch to
 English
language", MAIN_MENU_WIDTH);
            mLanguageButton.SubscribeToPressed(e => {
                if (isEng) {
                    lang = Language.Polish;
                }
                else {
                    lang = Language.English;
                }
                mApp.setLanguage(lang);
                createMainMenu();
            });

            Button creditsButton = createButton(isEng ? "Credits" : "Uznania", MAIN_MENU_WIDTH);
            creditsButton.SubscribeToPressed(e => {
                openCredits();
            });

            Button buildsInButton = createButton(isEng ? @"Fluid kinds
and spatial
  layouts" : @"  Rodzaje
  cieczy
  i układy
przestrzenne", MAIN_MENU_WIDTH);
            buildsInButton.SubscribeToPressed(e => {
                openAllBuiltsIn();
            });

            Button cameraSwayButton = createButton(mApp.isCameraSwayOn ? (isEng ? @"Turn camera
movement off" : "   Wyłącz\nruch kamery") : (isEng ? @"Turn camera
movement on" : "   Włącz\nruch kamery"), MAIN_MENU_WIDTH);
            // Flips camera sway on the app and rewrites this button's Text in place, without
            // rebuilding the menu.
            cameraSwayButton.SubscribeToPressed(e => {
                if (mApp.isCameraSwayOn) {
                    mApp.setCameraSway(false);
                    ((Text) (cameraSwayButton.Children[0])).Value = (isEng ? @"Turn camera
movement on" : "   Włącz\nruch kamery");
                }
                else {
                    mApp.setCameraSway(true);
                    ((Text) (cameraSwayButton.Children[0])).Value = (isEng ? @"Turn camera
movement off" : "   Wyłącz\nruch kamery");
                }
            });

            Button newEnvironmentButton = createButton(isEng ? @"   Next
environment" : @"Następne
  tło", MAIN_MENU_WIDTH);
            newEnvironmentButton.SubscribeToPressed(e => {
                mApp.nextEnvironment();
            });

            // last element:
            Button returnButton = createButton(">>>", MAIN_MENU_WIDTH);
            returnButton.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Top);

            // Returning removes the info button before createStartingButton, which then puts the
            // restart button back in the left container.
            returnButton.SubscribeToPressed(e => {
                hideInfoButton();
                createStartingButton();
            });


            // The main menu uses the first camera offset and marks itself as the active menu.
            awayView = 1;
            activeMenu = MenuId.Main;
        }

        // mInfoButton is located in 'mLeftContainer' container / for convenient hiding!
        void showInfoButton() {
            int infoButtonSize = convertX(150);
            disposeAllChildElements(mLeftContainer);
            mLeftContainer.SetFixedSize((int) (Math.Sqrt(2.0f) * infoButtonSize), infoButtonSize);
            mLeftContainer.LayoutMode = LayoutMode.Vertical;
            mLeftContainer.VerticalAlignment = VerticalAlignment.Bottom;
            mLeftContainer.HorizontalAlignment = HorizontalAlignment.Left;
            mLeftContainer.SetPosition(0, 0);

            mInfoButton = createButton(" ? ", (int) (Math.Sqrt(2.0f) * infoButtonSize), false);
            mLeftContainer.AddChild(mInfoButton);
            mInfoButton.Pressed += args => {
                openInfo();
            };
            Text infoButtonText = (Text) mInfoButton.Children[0];
            infoButtonText.SetFontSize(FONT_SIZE * 3);
        }

        /// <summary>
        /// Empties the left container and collapses it to zero size. Nothing is shown there until
        /// createStartingButton adds the restart button again.
        /// </summary>
        void hideInfoButton() {
            disposeAllChildElements(mLeftContainer);
            mLeftContainer.SetFixedSize(0, 0);
            mLeftContainer.SetPosition(0, 0);
        }

        /// <summary>
        /// openInfo and openCredits pick the English or Polish text, wrapped to
        /// TEXT_WIDTH_IN_CHARS, and show it through openText.
        /// </summary>
        void openInfo() {
            openText(
                isEng ? Texts.getEngInfoText(TEXT_WIDTH_IN_CHARS) : Texts.getPolInfoText(TEXT_WIDTH_IN_CHARS)
            );
        }

        void openCredits() {
            openText(
                isEng ? Texts.getEngCreditsText(TEXT_WIDTH_IN_CHARS) : Texts.getPolCreditsText(TEXT_WIDTH_IN_CHARS)
            );
        }
        /// <summary>
        /// Shows text in a modal scrolling window over the scene, with one centred Close button. It
        /// refuses to open while another modal window is open. The layout matches the full-version
        /// window, 1570x1030 at 1920x1080 while the 250-wide main menu is shown. Closing re-enables
        /// the UI, removes the window, nulls the field and resumes the app.
        /// </summary>
        void openText(string text) {
            if (isInModalMode) {
                return;
            }

            int posX = convertX(50);    // possible temporary repair
            int posY = convertY(25);
            int windowWidth = mApp.Graphics.Width - 2 * posX - mMainContainer.Width;
            int windowHeight = convertY(1080 - 2 * 25);
            int scrollViewHeight = convertY(1030 - 150);
            int vScrollWidth = MAX_MENU_WIDTH / 4;
            int buttonsYOffset = convertY(6);     // temporary repair

            Font textFont = mApp.ResourceCache.GetFont("Fonts/Anonymous Pro.ttf");

            mInfoWindow = mUI_root.CreateWindow();
            mInfoWindow.HorizontalAlignment = HorizontalAlignment.Left;
            mInfoWindow.VerticalAlignment = VerticalAlignment.Top;
            mInfoWindow.SetPosition(posX, posY);
            mInfoWindow.SetFixedWidth(windowWidth);
            mInfoWindow.SetFixedHeight(windowHeight);
            mInfoWindow.SetStyleAuto();
            mInfoWindow.Opacity = 0.75f;
            mInfoWindow.BlendMode = BlendMode.Replace;

            ScrollView scrollView = mInfoWindow.CreateScrollView();
            scrollView.SetStyleAuto();
            scrollView.VerticalScrollBar.SetFixedWidth(vScrollWidth);
            scrollView.SetFixedWidth(mInfoWindow.Width);
            scrollView.SetFixedHeight(scrollViewHeight);
            scrollView.SetPosition(0, 0);
            scrollView.ScrollBarsAutoVisible = true;
            Text infoText = new Text();
            scrollView.ContentElement = infoText;
            infoText.Value = text;
            infoText.SetFont(textFont, TEXT_FONT_SIZE);
            infoText.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Top);
            infoText.SetFixedHeight((int) ((infoText.RowHeight + infoText.RowSpacing) * infoText.NumRows));
            infoText.SetPosition(0, 0);

            // Close Button
            Button closeInfoTextButton = new Button();
            mInfoWindow.AddChild(closeInfoTextButton);
            closeInfoTextButton.SetStyleAuto();
            closeInfoTextButton.HorizontalAlignment = HorizontalAlignment.Center;
            closeInfoTextButton.VerticalAlignment = VerticalAlignment.Bottom;
            closeInfoTextButton.SetFixedSize(mInfoWindow.Width / 5, mInfoWindow.Height - scrollView.Height - (4 * buttonsYOffset));
            closeInfoTextButton.SetPosition(0, -buttonsYOffset);
            closeInfoTextButton.Opacity = (1.0f);

            Text closeInfoTextButtonText = new Text();
            closeInfoTextButton.AddChild(closeInfoTextButtonText);
            closeInfoTextButtonText.Value = "Close";
            closeInfoTextButtonText.SetFont(textFont, FONT_SIZE);
            closeInfoTextButtonText.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Center);

            closeInfoTextButton.Pressed += args => {
                setModal(mInfoWindow, false);
                disposeAllChildElements(mInfoWindow);
                mInfoWindow.Remove();
                mInfoWindow.Dispose();
                mInfoWindow = null;
                mApp.resume();
            };

            mApp.pause();
            setModal(mInfoWindow, true);
        }


        /// <summary>
        /// Settings screen: a MAX_MENU_WIDTH column on the right. From top to bottom it holds a
        /// title and scrolling list of fluid kinds, a title and scrolling list of layouts, and a
        /// return button. With presets true it lists built-in entries, whose bilingual labels go
        /// through selectLang. With presets false it lists saved entries by their stored names.
        /// </summary>
        void openAllSettings(bool presets) {
            if (isInModalMode) {
                return;
            }

            int titleHeight = convertY(80);
            int scrollbarWidth = MAX_MENU_WIDTH / 6;
            disposeAllElementsInMainContainer();
            Font textFont = mApp.ResourceCache.GetFont("Fonts/Anonymous Pro.ttf");

            mMainContainer.SetFixedSize(MAX_MENU_WIDTH, mApp.Graphics.Height);
            mMainContainer.LayoutMode = LayoutMode.Vertical;
            mMainContainer.VerticalAlignment = VerticalAlignment.Bottom;
            mMainContainer.HorizontalAlignment = HorizontalAlignment.Right;
            mMainContainer.SetPosition(0, 0);

            // first column - named fluid presets or saves containing data of the compute engine & the fluid graphics etc.:
            Text fluidBuiltinsEtcText = mMainContainer.CreateText();
            fluidBuiltinsEtcText.SetStyleAuto();
            fluidBuiltinsEtcText.SetFixedSize(MAX_MENU_WIDTH, titleHeight);
            fluidBuiltinsEtcText.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Top);
            fluidBuiltinsEtcText.Value = (isEng ? "Fluid kinds:" : "Rodzaje cieczy:");
            fluidBuiltinsEtcText.SetFont(textFont, (FONT_SIZE * 3) / 2);
            fluidBuiltinsEtcText.SetColor(Color.Black);

            // add ScrollView
            ScrollView fluidBuiltinsEtcScrollView = mMainContainer.CreateScrollView();
            fluidBuiltinsEtcScrollView.SetStyleAuto();
            fluidBuiltinsEtcScrollView.VerticalScrollBar.SetFixedWidth(scrollbarWidth);
            fluidBuiltinsEtcScrollView.ScrollBarsAutoVisible = true;

            // add list of elements / buttons:
            UIElement fluidBuiltinsEtcListElement = new UIElement();
            fluidBuiltinsEtcListElement.LayoutMode  = LayoutMode.Vertical;
            fluidBuiltinsEtcScrollView.ContentElement = fluidBuiltinsEtcListElement;

            IEnumerable<Data.Pair<int, string>> fluidParamsItems = mDataManager.getAllFluidParams(presets);

            int numberOfFoundFluidParams = 0;
            foreach (Data.Pair<int, string> pair in fluidParamsItems) {
                // List buttons are narrowed by the scrollbar width plus a small margin so they fit
                // beside it: at 1920 wide, 400 - (4 + 66) = 330. Each button is a tenth of the
                // container height, 108 at 1080.
                int width = convertX(4) + fluidBuiltinsEtcScrollView.VerticalScrollBar.Width;
                Button button = createButton(presets ? selectLang(pair.second) : pair.second, MAX_MENU_WIDTH - width, false);
                button.SetFixedHeight(mMainContainer.Height / 10);

                // somehow crucial !!! - instead of DONT directly using pair.first in generation of event day supplier it is required to do so via a new variable:
                int fluidId = 0;
                // The id is copied into a local declared inside the loop body. Each press lambda
                // captures its own copy, so every button loads the entry it was made for.
                fluidId = pair.first;
                button.SubscribeToPressed(args => {
                    mDesignManager.loadFluidParams(fluidId);
                });
                fluidBuiltinsEtcListElement.AddChild(button);
                numberOfFoundFluidParams++;
            }
            // An empty list gets a fixed third of the container height and a placeholder message
            // instead of buttons. The message is worded for presets or for saves.
            if (numberOfFoundFluidParams == 0) {
                fluidBuiltinsEtcListElement.SetFixedHeight(mMainContainer.Height / 3);
                Text text = new Text();
                fluidBuiltinsEtcListElement.AddChild(text);
                text.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Center);
                text.Value = presets ? (isEng ? "No presets" : "Brak\nustawień\nwbudowanych") : (isEng ? "No saved\nentries yet" : "Brak\njeszcze\nzapisanych\nustawień");
                text.SetFont(textFont, FONT_SIZE);
            }





            //2. Title
            Text layoutsText = mMainContainer.CreateText();
            layoutsText.SetStyleAuto();
            layoutsText.SetFixedSize(MAX_MENU_WIDTH, titleHeight);
            layoutsText.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Top);
            layoutsText.Value = isEng ? "Layouts:" : "Układy:";
            layoutsText.SetFont(textFont, (FONT_SIZE * 3) / 2);
            layoutsText.SetColor(Color.Black);

            // add ScrollView
            ScrollView layoutsScrollView = mMainContainer.CreateScrollView();
            layoutsScrollView.SetStyleAuto();
            layoutsScrollView.VerticalScrollBar.SetFixedWidth(scrollbarWidth);
            layoutsScrollView.ScrollBarsAutoVisible = true;

            // add list of elements / buttons:
            UIElement layoutsListElement = new UIElement();
            layoutsListElement.LayoutMode = LayoutMode.Vertical;
            layoutsScrollView.ContentElement = layoutsListElement;

            // Layouts follow the fluid pattern: pair.first is the id passed to loadDesign, and
            // pair.second is the label.
            IEnumerable<Pair<int, string>> designItems = mDataManager.getAllDesigns(presets);

            int numberOfFoundDesigns = 0;
            foreach (Data.Pair<int, string> pair in designItems) {
                int width = convertX(4) + layoutsScrollView.VerticalScrollBar.Width;
                Button button = createButton(presets ? selectLang(pair.second) : pair.second, MAX_MENU_WIDTH - width, false);
                button.SetFixedHeight(mMainContainer.Height / 10);

                // somehow crucial !!! - instead of DONT directly using pair.first in generation of event day supplier it is required to do so via a new variable:
                int scenarioId = 0;
                scenarioId = pair.first;
                button.SubscribeToPressed(args => {
                    mDesignManager.loadDesign(scenarioId);
                });
                layoutsListElement.AddChild(button);
                numberOfFoundDesigns++;
            }
            if (numberOfFoundDesigns == 0) {
                layoutsListElement.SetFixedHeight(mMainContainer.Height / 3);
                Text text = new Text();
                layoutsListElement.AddChild(text);
                text.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Center);
                text.Value = presets ? (isEng ? "No presets" : "Brak\nustawień\nwbudowanych") : (isEng ? "No saved\nentries yet" : "Brak\njeszcze\nzapisanych\nustawień");
                text.SetFont(textFont, FONT_SIZE);
            }

            // 4. Return button
            Button returnButton = createButton(">>>", MAX_MENU_WIDTH);
            // The return button is an eighth of the container height (135 at 1080) and leads back
            // to the main menu.
            returnButton.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Top);
            returnButton.SetFixedHeight(mMainContainer.Height / 8);
            returnButton.SubscribeToPressed(e => {
                createMainMenu();
            });
            // The wider list screens use the second, farther camera offset. activeMenu records
            // which list kind is open.
            awayView = 2;
            activeMenu = presets ? MenuId.Presets : MenuId.Saves;
        }

        /// <summary>
        /// openAllBuiltsIn and openAllSaves only choose the presets flag for openAllSettings.
        /// </summary>
        void openAllBuiltsIn() {
            openAllSettings(true);
        }

        void openAllSaves() {
            openAllSettings(false);
        }

        /// <summary>
        /// Resets all ten thread-count buttons, then highlights the one matching the engine's
        /// manual thread count. A negative value highlights the automatic button. The value is
        /// truncated, so 4.0 selects the 4 button, while 0, 1 or anything above 10 leaves none
        /// highlighted. All ten buttons must exist, since each one is passed to setNormalColor.
        /// </summary>
        void highlightActiveThreadsCountButton() {
            setNormalColor(mAutoThreadsButton);
            setNormalColor(m2ThreadsButton);
            setNormalColor(m3ThreadsButton);
            setNormalColor(m4ThreadsButton);
            setNormalColor(m5ThreadsButton);
            setNormalColor(m6ThreadsButton);
            setNormalColor(m7ThreadsButton);
            setNormalColor(m8ThreadsButton);
            setNormalColor(m9ThreadsButton);
            setNormalColor(m10ThreadsButton);

            float expectedThreadsCount = mCppInterface.getEngineParameter(EngineParam.ManualComputeThreads);
            if (expectedThreadsCount < 0.0f) {
                setHighlightColor(mAutoThreadsButton);
            }
            else {
                switch ((int) expectedThreadsCount) {
                case 2: setHighlightColor(m2ThreadsButton); break;
                case 3: setHighlightColor(m3ThreadsButton); break;
                case 4: setHighlightColor(m4ThreadsButton); break;
                case 5: setHighlightColor(m5ThreadsButton); break;
                case 6: setHighlightColor(m6ThreadsButton); break;
                case 7: setHighlightColor(m7ThreadsButton); break;
                case 8: setHighlightColor(m8ThreadsButton); break;
                case 9: setHighlightColor(m9ThreadsButton); break;
                case 10: setHighlightColor(m10ThreadsButton); break;
                }
            }
        }

        /// <summary>
        /// Highlights the device-speed button that matches FluidBoxSizeInd, in reverse order: index
        /// 0 selects the very slow button and 6 the ultra fast one. Any other index leaves all
        /// seven buttons normal.
        /// </summary>
        void highlightActiveComputeCapacityButton() {
            setNormalColor(mUltraFastDevButton);
            setNormalColor(mVeryFastDevButton);
            setNormalColor(mFastDevButton);
            setNormalColor(mNormalDevButton);
            setNormalColor(mSlowDevButton);
            setNormalColor(mSlowerDevButton);
            setNormalColor(mVerySlowDevButton);

            float progLevel = mCppInterface.getGeneralParameter(GeneralParam.FluidBoxSizeInd);
            switch ((int) progLevel) {
            case 0: setHighlightColor(mVerySlowDevButton); break;
            case 1: setHighlightColor(mSlowerDevButton); break;
            case 2: setHighlightColor(mSlowDevButton); break;
            case 3: setHighlightColor(mNormalDevButton); break;
            case 4: setHighlightColor(mFastDevButton); break;
            case 5: setHighlightColor(mVeryFastDevButton); break;
            case 6: setHighlightColor(mUltraFastDevButton); break;
            }
        }


        /// <summary>
        /// The short forms use Yes/No labels in the current language, and this one also uses the
        /// small window.
        /// </summary>
        void createQuestion(string prompt, Action action) {
            createQuestion(prompt, action, (isEng ? "Yes" : "Tak"), (isEng ? "No" : "Nie"), false);
        }

        void createQuestion(string prompt, Action action, bool fullScreen) {
            createQuestion(prompt, action, (isEng ? "Yes" : "Tak"), (isEng ? "No" : "Nie"), fullScreen);
        }

        /// <summary>
        /// Yes/no dialog stored in mWindow. The small form, at 1920x1080 with the 250 main menu, is
        /// 1570x200 with a prompt 40 high in font size 32. The full-screen form is 900 high with a
        /// 760 prompt and a font 4/5 as large (25). It becomes modal before its children are added,
        /// which does not matter, because the walk skips mWindow entirely.
        /// </summary>
        void createQuestion(string prompt, Action action, string strYes, string strNo, bool fullScreen) {

            int posX = convertX(50);    // possible temporary repair
            int posY = convertY(25);
            int windowWidth = mApp.Graphics.Width - 2 * posX - mMainContainer.Width;
            int windowHeight = convertY(fullScreen ? 900 : 200);
            int textHeight = convertY(fullScreen ? 760 : TEXT_WIDTH_IN_CHARS);
            int fontSize = (fullScreen ? (QUESTION_FONT_SIZE * 4 / 5) : QUESTION_FONT_SIZE);
            int buttonsYOffset = convertY(6);     // temporary repair

            Font font = mApp.ResourceCache.GetFont("Fonts/Anonymous Pro.ttf");

            mWindow = mUI_root.CreateWindow();
            mWindow.HorizontalAlignment = HorizontalAlignment.Left;
            mWindow.VerticalAlignment = VerticalAlignment.Top;
            mWindow.SetPosition(posX, posY);
            mWindow.SetFixedWidth(windowWidth);
            mWindow.SetFixedHeight(windowHeight);
            mWindow.SetStyleAuto();
            mWindow.Opacity = ((float) 0.75);
            mWindow.BlendMode = BlendMode.Replace;
            setModal(mWindow, true);

            Text text = new Text();
            mWindow.AddChild(text);
            text.Value = prompt;
            text.SetFont(font, fontSize);
            text.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Top);
            text.SetFixedHeight(textHeight);
            text.SetPosition(0, 0);

            // Yes Button
            Button yesButton = new Button();
            mWindow.AddChild(yesButton);
            yesButton.SetStyleAuto();
            yesButton.HorizontalAlignment = HorizontalAlignment.Left;
            yesButton.VerticalAlignment = VerticalAlignment.Bottom;
            // Button height fills the space below the prompt minus four offsets: 200 - 40 - 24 =
            // 136 in the small form.
            yesButton.SetFixedSize(mWindow.Width / 5, mWindow.Height - text.Height - (4 * buttonsYOffset));
            // Yes is left-anchored and No right-anchored at the same inset, (W - 2w)/3, which
            // leaves three equal gaps. A 1570 window with 314 buttons gives an inset of 314.
            yesButton.SetPosition((mWindow.Width - 2 * yesButton.Width) / 3, -buttonsYOffset);
            yesButton.Opacity = (float) 1.0;

            Text yesTextButtonText = new Text();
            yesButton.AddChild(yesTextButtonText);
            yesTextButtonText.Value = strYes;
            yesTextButtonText.SetFont(font, FONT_SIZE);
            yesTextButtonText.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Center);

            // Yes closes and destroys the window first and only then runs the action. The action
            // therefore finds the UI enabled and mWindow free for another dialog.
            yesButton.SubscribeToPressed(e => {
                setModal(mWindow, false);
                disposeAllChildElements(mWindow);
                mWindow.Remove();
                mWindow.Dispose();
                mWindow = null;
                action.Invoke();
            });

            Button noButton = new Button();
            mWindow.AddChild(noButton);
            noButton.SetStyleAuto();
            noButton.HorizontalAlignment = HorizontalAlignment.Right;
            noButton.VerticalAlignment = VerticalAlignment.Bottom;
            noButton.SetFixedSize(mWindow.Width / 5, mWindow.Height - text.Height - (4 * buttonsYOffset));
            noButton.SetPosition(-((mWindow.Width - 2 * yesButton.Width) / 3) , -buttonsYOffset);       // left offset = left offset !
            yesButton.Opacity = (float) 1.0;

            Text noTextButtonText = new Text();
            noButton.AddChild(noTextButtonText);
            noTextButtonText.Value = strNo;
            noTextButtonText.SetFont(font, FONT_SIZE);
            noTextButtonText.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Center);

            // No closes the dialog the same way and runs nothing.
            noButton.SubscribeToPressed(e => {
                setModal(mWindow, false);
                disposeAllChildElements(mWindow);
                mWindow.Remove();
                mWindow.Dispose();
                mWindow = null;
            });

        }

        /// <summary>
        /// The slider handlers pass the slider's value straight to the design manager or the app.
        /// That value runs from 0 to 1 for sliders made by createSlider.
        /// </summary>
        void transparencyChanged(SliderChangedEventArgs arg) {
            mDesignManager.setTransparency(arg.Value);
        }

        void fresnelPowerChanged(SliderChangedEventArgs arg) {
            mDesignManager.setFreslenPower(arg.Value);
        }

        void refractionPowerChanged(SliderChangedEventArgs arg) {
            mDesignManager.setRefractionPower(arg.Value);
        }

        void colorsIntensityChanged(SliderChangedEventArgs arg) {
            mDesignManager.setColorsIntensity(arg.Value);
        }

        void returnFromGlobalParamsMode() {
            createMainMenu();
        }

        void sourcePowerChanged(SliderChangedEventArgs args) {
            mApp.setHighlightedInfusionPower_rel(args.Value);
        }

        /// <summary>
        /// Turns the rotate-X flag on if it is off, then rotates the active object once. No other
        /// mode flag is changed here. The Y and Z variants do the same for their axes.
        /// </summary>
        void do_or_switch_rotateX() {
            if (!mDesignManager.rotateX_mode) {
                mDesignManager.rotateX_mode = true;
            }
            mApp.rotateXActiveObj();
        }

        void do_or_switch_rotateY() {
            if (!mDesignManager.rotateY_mode) {
                mDesignManager.rotateY_mode = true;
            }
            mApp.rotateYActiveObj();
        }

        void do_or_switch_rotateZ() {
            if (!mDesignManager.rotateZ_mode) {
                mDesignManager.rotateZ_mode = true;
            }
            mApp.rotateZActiveObj();
        }

        /// <summary>
        /// Rebuilds the main menu before telling the app to leave design mode.
        /// </summary>
        void returnFromDesignMode() {
            createMainMenu();
            mApp.setDesignMode(false);
        }

        /// <summary>
        /// Both colour helpers set the button colour and Replace blending together, so a normal
        /// button and a highlighted one differ only in colour.
        /// </summary>
        void setNormalColor(Button btn) {
            btn.SetColor(mNormalButtonColor);
            btn.BlendMode = BlendMode.Replace;
        }

        void setHighlightColor(Button btn) {
            btn.SetColor(mHighlightColor_topLeft);
            btn.BlendMode = BlendMode.Replace;
        }

        /// <summary>
        /// Resets both algorithm buttons, then highlights one according to getAlgorithmId. Any id
        /// other than 1 or 2 leaves both buttons normal.
        /// </summary>
        void highlightActiveFluidTypeButton() {
            setNormalColor(mFirstAlgorithmButton);
            setNormalColor(mSecondAlgorithmButton);
            if (mDesignManager.getAlgorithmId() == 1) {
                setHighlightColor(mSecondAlgorithmButton);
            }
            else if (mDesignManager.getAlgorithmId() == 2) {
                setHighlightColor(mFirstAlgorithmButton);
            }
        }

        /// <summary>
        /// Resets all seven object-edit mode buttons, so all seven must exist.
        /// </summary>
        void objMenu_clearHighlightedButton() {
            setNormalColor(mMoveXZSwitchButton);
            setNormalColor(mMoveYSwitchButton);
            setNormalColor(mResizeXZSwitchButton);
            setNormalColor(mResizeYSwitchButton);
            setNormalColor(mRotateXSwitchButton);
            setNormalColor(mRotateYSwitchButton);
            setNormalColor(mRotateZSwitchButton);
        }

        /// <summary>
        /// Highlights at most one button. The mode flags are checked in a fixed order, from move XZ
        /// first to rotate Z last. If several flags are true, only the first one found is shown,
        /// and if none is true all buttons stay normal.
        /// </summary>
        void objMenu_highlightActiveButton() {
            objMenu_clearHighlightedButton();
            if (mDesignManager.moveXZ_mode) {
                setHighlightColor(mMoveXZSwitchButton);
            }
            else if (mDesignManager.moveY_mode) {
                setHighlightColor(mMoveYSwitchButton);
            }
            else if (mDesignManager.resizeXZ_mode) {
                setHighlightColor(mResizeXZSwitchButton);
            }
            else if (mDesignManager.resizeY_mode) {
                setHighlightColor(mResizeYSwitchButton);
            }
            else if (mDesignManager.rotateX_mode) {
                setHighlightColor(mRotateXSwitchButton);
            }
            else if (mDesignManager.rotateY_mode) {
                setHighlightColor(mRotateYSwitchButton);
            }
            else if (mDesignManager.rotateZ_mode) {
                setHighlightColor(mRotateZSwitchButton);
            }
        }

        /// <summary>
        /// Non-modal message window with text at twice FONT_SIZE and no buttons. It stays until
        /// clearToast is called. At 1920x1080 with the 250 main menu, it sits at (250,350) and is
        /// 1170 wide and 350 high. mToastWindow refers only to the latest toast.
        /// </summary>
        public void makeToast(string text) {
            int posX = convertX(250);    // possible temporary repair
            int posY = convertY(350);
            int windowWidth = mApp.Graphics.Width - 2 * posX - mMainContainer.Width;
            int windowHeight = convertY(350);
            int textHeight = convertY(340);

            Font textFont = mApp.ResourceCache.GetFont("Fonts/Anonymous Pro.ttf");

            mToastWindow = mUI_root.CreateWindow();
            mToastWindow.HorizontalAlignment = HorizontalAlignment.Left;
            mToastWindow.VerticalAlignment = VerticalAlignment.Top;
            mToastWindow.SetPosition(posX, posY);
            mToastWindow.SetFixedWidth(windowWidth);
            mToastWindow.SetFixedHeight(windowHeight);
            mToastWindow.SetStyleAuto();
            mToastWindow.Opacity = ((float) 0.7);
            mToastWindow.BlendMode = BlendMode.Replace;

            Text toastText = new Text();
            mToastWindow.AddChild(toastText);
            toastText.Value = text;
            toastText.SetFont(textFont, FONT_SIZE * 2);
            toastText.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Center);
            toastText.SetFixedHeight(textHeight);
            toastText.SetPosition(0, 0);
        }

        /// <summary>
        /// Tears down the window made by makeToast. A toast must be open, because mToastWindow is
        /// used directly, and the field is nulled afterwards.
        /// </summary>
        public void clearToast() {
            disposeAllChildElements(mToastWindow);
            mToastWindow.Remove();
            mToastWindow.Dispose();
            mToastWindow = null;
        }
    }
}

/*
 * Shows alert dialogs with one, two or three buttons using Unity's immediate-mode GUI. Each static
 * OpenAlertDialog call bumps a shared counter, creates a new GameObject carrying an
 * AY_OnGUI_Helper, and hands it a title, a message and a label-to-action dictionary. The helper
 * picks a dialog class by how many entries the dictionary has. It then forwards every OnGUI call
 * to that dialog and destroys its own GameObject once the dialog reports that a button was
 * pressed. The counter also sets the draw depth, so newer dialogs paint over older ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RalbeVex.Private
{
    /// <summary>
    /// Holds the static entry points and the nested helper and dialog types.
    /// </summary>
    public class AY_OnGUI
    {
        private const int STATE_DEFAULT = 0;
        private const int STATE_OPEN_ALERT_DIALOG_ONE = 1;
        private const int STATE_OPEN_ALERT_DIALOG_TWO = 2;

        private AY_OnGUI instance;

        /// <summary>
        /// MonoBehaviour host that gives a dialog object its OnGUI callbacks and owns its lifetime.
        /// Init must be called once right after the component is added, because OnGUI does nothing
        /// until a dialog object is set.
        /// </summary>
        public class AY_OnGUI_Helper : MonoBehaviour
        {
            /// <summary>
            /// Chosen once in Init and then drawn on every GUI call. It stays null when Init got no
            /// entries.
            /// </summary>
            private IAY_OnGUI alertDialogGUI;

            /// <summary>
            /// Chooses by count: 3 or more entries give the three-button dialog, which reads only
            /// the first three; 2 give the two-button dialog and 1 the one-button dialog. A null or
            /// empty dictionary leaves no dialog, and the helper destroys its GameObject; Unity's
            /// Destroy takes effect at the end of the frame.
            /// </summary>
            public void Init(int guiId, string title, string message, Dictionary<string, Action> actions)
            {
                if (actions != null)
                {
                    if (actions.Count >= 3)
                    {
                        this.alertDialogGUI = new OpenAlertDialogThreeOnGUI();
                    }
                    else if (actions.Count >= 2)
                    {
                        this.alertDialogGUI = new OpenAlertDialogTwoOnGUI();
                    }
                    else if (actions.Count >= 1)
                    {
                        this.alertDialogGUI = new OpenAlertDialogOneOnGUI();
                    }
                }

                if (this.alertDialogGUI != null)
                {
                    this.alertDialogGUI.Init(guiId, title, message, actions);
                }
                else
                {
                    Destroy(this.gameObject);
                }
            }

            /// <summary>
            /// Unity can call OnGUI several times per frame, for layout, repaint and input events,
            /// so the dialog draws and checks its buttons on each call.
            /// </summary>
            void OnGUI()
            {
                if (this.alertDialogGUI == null)
                {
                    return;
                }

                this.alertDialogGUI.OnGUI();

                // Checked after drawing, so the click that set the flag has already run its
                // action. Destroying the GameObject removes this helper and its dialog, and
                // nothing draws it again.
                if (this.alertDialogGUI.ShouldCloseWindow())
                {
                    Destroy(this.gameObject);
                }
            }
        }

        /// <summary>
        /// Contract between the helper and the dialog classes: Init stores the content, OnGUI draws
        /// the dialog and handles clicks, and ShouldCloseWindow reports that a button was clicked.
        /// </summary>
        internal interface IAY_OnGUI
        {
            void Init(int guiId, string title, string message, Dictionary<string, Action> actions);

            void OnGUI();

            bool ShouldCloseWindow();
        }

        /// <summary>
        /// One-button dialog whose only button sits at the bottom-right of the panel.
        /// </summary>
        private class OpenAlertDialogOneOnGUI : IAY_OnGUI
        {
            private bool isInitialized;
            private int mGuiId;
            private bool shouldCloseWindow;
            private string alertTitle;
            private string alertMessage;
            private string alertCancelLabel;
            private Action alertActionCancel;

            /// <summary>
            /// Takes the label and action from the first entry in the dictionary's enumeration
            /// order. With no entries it returns and leaves isInitialized false, so OnGUI draws
            /// nothing and the window never asks to close.
            /// </summary>
            public void Init(int guiId, string title, string message, Dictionary<string, Action> actions)
            {
                if (actions == null || actions.Count < 1)
                {
                    return;
                }

                this.mGuiId = guiId;
                this.alertTitle = title;
                this.alertMessage = message;

                // Cancel
                this.alertCancelLabel = actions.Keys.ElementAt(0);
                this.alertActionCancel = actions.Values.ElementAt(0);

                // Set last, so OnGUI only draws once every field is filled.
                this.isInitialized = true;
            }

            public bool ShouldCloseWindow()
            {
                return this.shouldCloseWindow;
            }

            public void OnGUI()
            {
                if (!this.isInitialized)
                {
                    return;
                }

                // Unity draws GUI with lower depth on top, so negating the id puts later dialogs
                // above earlier ones: id 3 gets depth -3 and covers id 2 at -2.
                GUI.depth = -1 * this.mGuiId;

                // The panel is 80% of the screen width and a quarter of its height, centered, with
                // integer division flooring each value. On 1920x1080 this gives width 1536, height
                // 270, x 192 and y 405.
                int guiWidth = Screen.width * 4 / 5;
                int guiHeight = Screen.height / 4;
                int guiY = (Screen.height - guiHeight) / 2;
                int guiX = (Screen.width - guiWidth) / 2;

                // A copy of the skin's Label style, so other IMGUI labels keep their alignment.
                GUIStyle labelStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
                labelStyle.alignment = TextAnchor.UpperCenter;

                // The empty Box only paints the panel background; the layout area over the same
                // rect then stacks the title, a 10 px gap and the message from the top.
                GUI.Box(new Rect(guiX, guiY, guiWidth, guiHeight), string.Empty);

                GUILayout.BeginArea(new Rect(guiX, guiY, guiWidth, guiHeight));

                GUILayout.Label(this.alertTitle, labelStyle);

                GUILayout.Space(10);

                GUILayout.Label(this.alertMessage, labelStyle);

                GUILayout.EndArea();

                // Cancel
                int buttonW = guiWidth / 2;
                int buttonH = guiHeight / 4;
                int buttonX = guiX + (guiWidth - buttonW);
                int buttonY = guiY + (guiHeight - buttonH);

                // The button is half the panel width and a quarter of its height, pinned to the
                // bottom-right corner. On 1920x1080 it spans x 960-1728 and y 608-675.
                if (GUI.Button(new Rect(buttonX, buttonY, buttonW, buttonH), this.alertCancelLabel))
                {
                    // The action runs first and a null action is skipped; the flag then makes the
                    // helper destroy the window after this OnGUI call.
                    this.alertActionCancel?.Invoke();
                    this.shouldCloseWindow = true;
                }
            }
        }

        /// <summary>
        /// Two-button variant: entry 0 of the dictionary feeds the right-hand button
        /// (alertCancelLabel) and entry 1 feeds the left-hand button (alertOkLabel).
        /// </summary>
        private class OpenAlertDialogTwoOnGUI : IAY_OnGUI
        {
            private bool isInitialized;
            private int mGuiId;
            private bool shouldCloseWindow;
            private string alertTitle;
            private string alertMessage;
            private string alertOkLabel;
            private string alertCancelLabel;
            private Action alertActionCancel;
            private Action alertActionOk;

            /// <summary>
            /// Needs at least two entries, otherwise it stays uninitialized and draws nothing.
            /// Entries past the second are ignored.
            /// </summary>
            public void Init(int guiId, string title, string message, Dictionary<string, Action> actions)
            {
                if (actions == null || actions.Count < 2)
                {
                    return;
                }

                this.mGuiId = guiId;
                this.alertTitle = title;
                this.alertMessage = message;

                // Cancel
                this.alertCancelLabel = actions.Keys.ElementAt(0);
                this.alertActionCancel = actions.Values.ElementAt(0);

                // OK
                this.alertOkLabel = actions.Keys.ElementAt(1);
                this.alertActionOk = actions.Values.ElementAt(1);

                this.isInitialized = true;
            }

            public bool ShouldCloseWindow()
            {
                return this.shouldCloseWindow;
            }

            public void OnGUI()
            {
                if (!this.isInitialized)
                {
                    return;
                }

                GUI.depth = -1 * this.mGuiId;

                int guiWidth = Screen.width * 4 / 5;
                int guiHeight = Screen.height / 4;
                int guiY = (Screen.height - guiHeight) / 2;
                int guiX = (Screen.width - guiWidth) / 2;

                GUIStyle labelStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
                labelStyle.alignment = TextAnchor.UpperCenter;

                GUI.Box(new Rect(guiX, guiY, guiWidth, guiHeight), string.Empty);

                GUILayout.BeginArea(new Rect(guiX, guiY, guiWidth, guiHeight));

                GUILayout.Label(this.alertTitle, labelStyle);

                GUILayout.Space(10);

                GUILayout.Label(this.alertMessage, labelStyle);

                GUILayout.EndArea();

                // OK
                int buttonW = guiWidth / 2;
                int buttonH = guiHeight / 4;
                int buttonX = guiX + 0;
                int buttonY = guiY + (guiHeight - buttonH);

                // Two half-width buttons share the bottom quarter of the panel: this one starts at
                // the left edge and the next one ends at the right edge. On 1920x1080 they span x
                // 192-960 and 960-1728.
                if (GUI.Button(new Rect(buttonX, buttonY, buttonW, buttonH), this.alertOkLabel))
                {
                    this.alertActionOk?.Invoke();
                    this.shouldCloseWindow = true;
                }

                // Cancel
                buttonW = guiWidth / 2;
                buttonH = guiHeight / 4;
                buttonX = guiX + (guiWidth - buttonW);
                buttonY = guiY + (guiHeight - buttonH);

                // Both buttons are tested in the same pass. Either click sets the close flag, and
                // the helper destroys the window once this call returns.
                if (GUI.Button(new Rect(buttonX, buttonY, buttonW, buttonH), this.alertCancelLabel))
                {
                    this.alertActionCancel?.Invoke();
                    this.shouldCloseWindow = true;
                }
            }
        }

        /// <summary>
        /// Three-button variant: entries 0, 1 and 2 of the dictionary feed the right, left and
        /// middle buttons.
        /// </summary>
        private class OpenAlertDialogThreeOnGUI : IAY_OnGUI
        {
            private bool isInitialized;
            private int mGuiId;
            private bool shouldCloseWindow;
            private string alertTitle;
            private string alertMessage;
            private string alertOkLabel;
            private string alertCancelLabel;
            private string alertNeutralLabel;
            private Action alertActionCancel;
            private Action alertActionOk;
            private Action alertActionNeutral;

            /// <summary>
            /// Needs at least three entries, otherwise it stays uninitialized; only the first three
            /// are read.
            /// </summary>
            public void Init(int guiId, string title, string message, Dictionary<string, Action> actions)
            {
                if (actions == null || actions.Count < 3)
                {
                    return;
                }

                this.mGuiId = guiId;
                this.alertTitle = title;
                this.alertMessage = message;

                // Cancel
                this.alertCancelLabel = actions.Keys.ElementAt(0);
                this.alertActionCancel = actions.Values.ElementAt(0);

                // OK
                this.alertOkLabel = actions.Keys.ElementAt(1);
                this.alertActionOk = actions.Values.ElementAt(1);

                // Neutral
                this.alertNeutralLabel = actions.Keys.ElementAt(2);
                this.alertActionNeutral = actions.Values.ElementAt(2);

                this.isInitialized = true;
            }

            public bool ShouldCloseWindow()
            {
                return this.shouldCloseWindow;
            }

            public void OnGUI()
            {
                if (!this.isInitialized)
                {
                    return;
                }

                GUI.depth = -1 * this.mGuiId;

                int guiWidth = Screen.width * 4 / 5;
                int guiHeight = Screen.height / 4;
                int guiY = (Screen.height - guiHeight) / 2;
                int guiX = (Screen.width - guiWidth) / 2;

                GUIStyle labelStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
                labelStyle.alignment = TextAnchor.UpperCenter;

                GUI.Box(new Rect(guiX, guiY, guiWidth, guiHeight), string.Empty);

                GUILayout.BeginArea(new Rect(guiX, guiY, guiWidth, guiHeight));

                GUILayout.Label(this.alertTitle, labelStyle);

                GUILayout.Space(10);

                GUILayout.Label(this.alertMessage, labelStyle);

                GUILayout.EndArea();

                // OK
                int buttonW = guiWidth / 3;
                int buttonH = guiHeight / 4;
                int buttonX = guiX + 0;
                int buttonY = guiY + (guiHeight - buttonH);

                // Each button is a third of the panel width along its bottom: left at guiX, right
                // ending at the panel's right edge, middle centered. On 1920x1080 (width 1536,
                // third 512) they start at x 192, 1216 and 704.
                if (GUI.Button(new Rect(buttonX, buttonY, buttonW, buttonH), this.alertOkLabel))
                {
                    this.alertActionOk?.Invoke();
                    this.shouldCloseWindow = true;
                }

                // Cancel
                buttonW = guiWidth / 3;
                buttonH = guiHeight / 4;
                buttonX = guiX + (guiWidth - buttonW);
                buttonY = guiY + (guiHeight - buttonH);

                if (GUI.Button(new Rect(buttonX, buttonY, buttonW, buttonH), this.alertCancelLabel))
                {
                    this.alertActionCancel?.Invoke();
                    this.shouldCloseWindow = true;
                }

                // Neutral
                buttonW = guiWidth / 3;
                buttonH = guiHeight / 4;
                // Starting half a button width left of the panel's center line places the middle
                // button between the other two.
                buttonX = guiX + (guiWidth / 2) - (buttonW / 2);
                buttonY = guiY + (guiHeight - buttonH);

                if (GUI.Button(new Rect(buttonX, buttonY, buttonW, buttonH), this.alertNeutralLabel))
                {
                    this.alertActionNeutral?.Invoke();
                    this.shouldCloseWindow = true;
                }
            }
        }

        public AY_OnGUI()
        {
        }

        /// <summary>
        /// Shared by all dialogs and only ever incremented, so each dialog gets a distinct id for
        /// its GameObject name and its draw depth.
        /// </summary>
        private static int guiId = 0;

        /// <summary>
        /// Labels become dictionary keys, so they must be non-null and distinct: the collection
        /// initializer uses Dictionary.Add, which throws on a null or duplicate key.
        /// </summary>
        public static void OpenAlertDialog(string title, string message, string cancelLabel, Action actionCancel)
        {
            guiId += 1;

            // GetComponent fetches the helper component that the GameObject constructor just
            // added.
            var guiHelper = new GameObject(string.Format("AlertDialog_{0}", guiId), typeof(AY_OnGUI_Helper)).GetComponent<AY_OnGUI_Helper>();

            // Cancel
            guiHelper.Init(guiId, title, message, new Dictionary<string, Action>() { { cancelLabel, actionCancel } });
        }

        /// <summary>
        /// Two entries make the helper choose the two-button dialog.
        /// </summary>
        public static void OpenAlertDialog(string title, string message, string okLabel, string cancelLabel, Action actionOK, Action actionCancel)
        {
            guiId += 1;

            var guiHelper = new GameObject(string.Format("AlertDialog_{0}", guiId), typeof(AY_OnGUI_Helper)).GetComponent<AY_OnGUI_Helper>();

            // OK, Cancel
            guiHelper.Init(guiId, title, message, new Dictionary<string, Action>() { { okLabel, actionOK }, { cancelLabel, actionCancel } });
        }

        /// <summary>
        /// Three entries make the helper choose the three-button dialog. Equal labels, such as
        /// okLabel and neutralLabel both "Close", throw in the initializer.
        /// </summary>
        public static void OpenAlertDialog(string title, string message, string okLabel, string cancelLabel, string neutralLabel, Action actionOK, Action actionCancel, Action actionNeutral)
        {
            guiId += 1;

            var guiHelper = new GameObject(string.Format("AlertDialog_{0}", guiId), typeof(AY_OnGUI_Helper)).GetComponent<AY_OnGUI_Helper>();

            // OK, Cancel, Neutral
            guiHelper.Init(guiId, title, message, new Dictionary<string, Action>() { { okLabel, actionOK }, { cancelLabel, actionCancel }, { neutralLabel, actionNeutral } });
        }
    }
}

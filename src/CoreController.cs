/*
 * Runs a swipe-to-spell letter board: the player drags across neighbouring cells of a staggered
 * grid of at most 7 × 7 buttons, and on release the joined letters are matched against the level's
 * unrevealed words. A match flies the letters into that word's answer boxes, lets the remaining
 * letters fall toward row 0 and then checks for a win or a stuck board; a miss releases the cells.
 * The char map, the pressed path and the per-word AnswerInfo lists are shared state read by
 * matching, hinting, saving and the guide alike. Init runs once, then InitLevel, then CreateMap,
 * InitAnswer, InitCharacters and the entry animation as Reset does them, while Update ends each
 * swipe by polling for the mouse release. Hint counts, reveals and two flags persist per level as
 * an underscore-joined string, and a guide hand or solution demo replays computed cell paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RalbeVex.UI;
using UnityEngine;
using UnityEngine.UI;
using RalbeVex.Public;
using SimpleJSON;

using UnityEngine.Events;

/// <summary>
/// The component publishes itself through the static instance field in Awake, so the last one to
/// wake is the one other code reaches.
/// </summary>
public class CoreController : MonoBehaviour
{
    /// <summary>
    /// Per-grid-size settings; m_LayoutParams is indexed by map size minus one, so entry 0 serves a
    /// 1 × 1 grid and entry 6 a 7 × 7 grid. The sprites feed InitCommonSprites and InitSprites,
    /// maxCountInLine drives answer line wrapping, and answerSize, spacing, spaceSize and
    /// punctuationSize size the answer boxes.
    /// </summary>
    [Serializable]
    public class LayoutParam
    {
        public string name = "0-0";
        public Sprite charNormal;
        public Sprite charSelected;
        public Sprite answerBg;
        public Sprite answerHinted;
        public Sprite answerRevealed;
        public int direction;
        public float size;
        public Vector2 charSize = new Vector2(420, 420);
        /// <summary>
        /// Counted in characters plus one per gap between words; a line accepts another word only
        /// while that total stays strictly below this value.
        /// </summary>
        public int maxCountInLine = 6;
        public Vector2 charSpace = new Vector2(10, 10);
        public Vector2 answerSize = new Vector2(140, 140);
        public Vector2 spacing = new Vector2(10, 10);
        /// <summary>
        /// Multiplies answerSize.x for gap boxes and for boxes holding NULL_CHAR, as
        /// punctuationSize does for characters in PUNCTUATION_SET; only the x components are read.
        /// </summary>
        public Vector2 spaceSize = new Vector2(1, 1);
        public Vector2 punctuationSize = new Vector2(0.5f, 1);

        /// <summary>
        /// Sets five fields and leaves the rest at their initializers; a defaulted Vector2 argument
        /// is (0, 0), so omitted sizes become zero rather than the field defaults.
        /// </summary>
        public LayoutParam(string name = "0-0"
            , int maxCountInLine = 10, Vector2 charSize = new Vector2(), Vector2 answerSize = new Vector2()
            , Vector2 spacing = new Vector2())
        {
            this.name = name;
            this.maxCountInLine = maxCountInLine;
            this.charSize = charSize;
            this.answerSize = answerSize;
            this.spacing = spacing;
        }
    }

    /// <summary>
    /// One style object shared by every CharButton.Init call; fontSizes needs an entry per layout
    /// parameter because it is read at map size minus one, and fontSize is overwritten from it
    /// before each button is initialized.
    /// </summary>
    [Serializable]
    public class CharStyle
    {
        [SerializeField]
        public int[] fontSizes;
        [NonSerialized]
        public Sprite background;
        [NonSerialized]
        public Sprite pressedBackground;
        [NonSerialized]
        public Sprite solBackground;
        public Color textColor = Color.black;
        public Color pressedTextColor = Color.white;
        public Color pressedSolutionTextColor = Color.white;

        [NonSerialized]
        public int fontSize = 10;
    }

    /// <summary>
    /// Shared by every AnswerBox.Init call; the three sprites are filled per map size by
    /// InitCommonSprites, fontSize is copied from fontSizes[mapSize - 1] just before each Init, and
    /// Init may overwrite fontSizes when m_RestrictAnswerFsize is set.
    /// </summary>
    [Serializable]
    public class AnswerCharStyle
    {
        [NonSerialized]
        public Sprite background;
        [NonSerialized]
        public Sprite hintedBackground;
        [NonSerialized]
        public Sprite revealedBackground;

        public Color textColor = Color.black;
        public Color hintedTextColor = new Color(255f / 255f, 189f / 255f, 104f / 255f);
        public Color revealedTextColor = Color.white;
        public Color inactiveTextColor = Color.white;
        public int[] fontSizes = new int[] { 10, 80, 67, 60, 55, 42, 38 };

        [HideInInspector]
        public int fontSize = 10;
    }

    /// <summary>
    /// Animation timings in seconds. charInitTime is recomputed by CharEnterAnim on every entry
    /// animation, replacing the inspector value, and charRevealTime is both the flight time into an
    /// answer box and the delay before that box opens.
    /// </summary>
    [Serializable]
    public class TweenParam
    {
        public float charInitTimeAll = 0.6f;
        public float charInitTime = 0.15f;
        public AnimationCurve charInitCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

        public float charRevealTime = 0.3f;
        /// <summary>
        /// Stagger between successive letters of a found word leaving the board.
        /// </summary>
        public float charRevealInterval = 0.06f;
        public AnimationCurve charRevealPosCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        public AnimationCurve charRevealScaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

        public float charFallTime = 0.4f;
        public AnimationCurve charFallCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

        public float charReleaseTime = 0.4f;
        public AnimationCurve charReleaseCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    }

    /// <summary>
    /// toAnswerBoxAutoScale chooses between the fixed toAnswerBoxCharScale and a scale computed
    /// from box and button preferred sizes; reavealAnswerUseAnim is passed to AnswerBox.ToOpen.
    /// </summary>
    [Serializable]
    public class AnimParam
    {
        public bool toAnswerBoxAutoScale = false;
        public bool reavealAnswerUseAnim = true;
        public Vector3 toAnswerBoxCharScale = Vector3.zero;
    }

    /// <summary>
    /// Raised with the word index when the last letter of a found word has landed.
    /// </summary>
    public class WordRevealedEvent : UnityEvent<int>
    {
    }

    /// <summary>
    /// Raised with word index and letter index as each letter of a found word lands in its box.
    /// </summary>
    public class LetterRevealedEvent : UnityEvent<int, int>
    {
    }

    /// <summary>
    /// When true, Init derives each answer font size from the character font size scaled by
    /// answerSize.x / charSize.x of the same layout entry.
    /// </summary>
    [SerializeField]
    private bool m_RestrictAnswerFsize = false;

    [SerializeField]
    private CharButtonPool m_CharButtonPool;
    [SerializeField]
    private GameObject m_CharContainer;
    [SerializeField]
    private GameObject m_AnswerContainer;
    [SerializeField]
    private GameObject m_AnswerCharPrefab;
    [SerializeField]
    private GameObject m_GuideHandPrefab;
    [SerializeField]
    private Vector2 m_CharBoxSize = new Vector2(850f, 850f);

    /// <summary>
    /// Default table for grid sizes 1 to 7; the names follow the x-y-length pattern built by
    /// FindLayoutParam, so "3-3-9" is the 3 × 3 entry.
    /// </summary>
    [SerializeField]
    private LayoutParam[] m_LayoutParams = new LayoutParam[]
    {
        new LayoutParam("1-1-1", 0, new Vector2(10, 10), new Vector2(10, 10), new Vector2(0f, 0f)),
        new LayoutParam("2-2-4", 6, new Vector2(416, 416), new Vector2(144, 144), new Vector2(166f, 0f)),
        new LayoutParam("3-3-9", 10, new Vector2(272, 272), new Vector2(112, 112), new Vector2(130f, 136f)),
        new LayoutParam("4-4-16", 12, new Vector2(196, 196), new Vector2(86, 86), new Vector2(96f, 104f)),
        new LayoutParam("5-5-25", 14, new Vector2(158, 158), new Vector2(74, 74), new Vector2(81f, 93f)),
        new LayoutParam("6-6-36", 16, new Vector2(126, 126), new Vector2(58, 58), new Vector2(65f, 69f)),
        new LayoutParam("7-7-49", 18, new Vector2(110, 110), new Vector2(50, 50), new Vector2(54f, 62f))
    };

    [SerializeField]
    private CharStyle m_CharStyle = new CharStyle();
    [SerializeField]
    private AnswerCharStyle m_AnswerCharStyle = new AnswerCharStyle();

    [SerializeField]
    private TweenParam m_TweenParam = new TweenParam();

    [SerializeField]
    private AnimParam m_AnimParam = new AnimParam();

    [SerializeField]
    private Transform m_AnimLayer;

    /// <summary>
    /// Raised after a correct word when words remain and LevelFactory.ifMapStuck returns true for
    /// the current map and those words.
    /// </summary>
    [NonSerialized]
    public UnityEvent onStuck = new UnityEvent();
    /// <summary>
    /// Receives the zero-based path position of the cell just added or stepped back to.
    /// </summary>
    [NonSerialized]
    public Action<int> CharPressedSoundAction;
    /// <summary>
    /// Receives the number of unrevealed words counted before the found word is marked, so it
    /// includes that word, plus an ifLast flag that the callers here leave false.
    /// </summary>
    [NonSerialized]
    public Action<int, bool> WordRightSoundAction;
    [NonSerialized]
    public GameMode gameMode;
    /// <summary>
    /// Raised once, on the third wrong swipe that consisted of a single cell.
    /// </summary>
    [NonSerialized]
    public UnityEvent onCharClickOver = new UnityEvent();
    [NonSerialized]
    public UnityEvent onWordRight = new UnityEvent();
    /// <summary>
    /// Consulted only in Normal mode, where a win is saved only when this is true.
    /// </summary>
    [NonSerialized]
    public bool isNewLevel;
    [NonSerialized]
    public UnityEvent onLevelUp = new UnityEvent();
    [NonSerialized]
    public UnityEvent onPressedStrChanged = new UnityEvent();
    [NonSerialized]
    public WordRevealedEvent onWordRevealed = new WordRevealedEvent();
    [NonSerialized]
    public LetterRevealedEvent onLetterRevealed = new LetterRevealedEvent();
    /// <summary>
    /// Counts judged swipes, right or wrong, since the last InitLevel.
    /// </summary>
    [NonSerialized]
    public int TryPressCount;
    /// <summary>
    /// True from the first press of a swipe until its answer is judged and the animations finish;
    /// while true no new swipe can start.
    /// </summary>
    bool isMoving = false;
    /// <summary>
    /// Counts single-cell wrong swipes, capped at 4 by OnErrorAnswer.
    /// </summary>
    int clickCount = 0;
    Coroutine enterAnimCoroutine;

    /// <summary>
    /// When set and a guide is playing, a correct word still counts as wrong unless its cells match
    /// the current tutorial path.
    /// </summary>
    [SerializeField]
    private bool checkSolution = false;//Debug

    private bool m_inSolution = false;
    /// <summary>
    /// Index into tutorialSln of the guided path; StartSimulatePlay and ResumeSimulatePlay set it
    /// to the first unrevealed word index.
    /// </summary>
    int m_solutionIndex = 0;
    RectTransform guideHand;
    /// <summary>
    /// One cell path per word, produced by LevelFactory.GetSimpleLevelSolutionEntrance from the map
    /// as it stood when StartSimulatePlay ran.
    /// </summary>
    List<List<CharVector2>> tutorialSln;
    /// <summary>
    /// Non-null while a gesture pass runs; ResumeSimulatePlay starts a new pass only when it is
    /// null, so PauseSimulatePlay must clear it.
    /// </summary>
    Coroutine simulateCoroutine;
    /// <summary>
    /// Stays true from StartSimulatePlay until StopSimulatePlay, across pauses.
    /// </summary>
    bool simulatePlaying;

    /// <summary>
    /// Zero plays the right-answer sound immediately; any other value delays it by this many
    /// seconds.
    /// </summary>
    [SerializeField]
    private float m_CharFallAudioDelayTime;

    /// <summary>
    /// Cell size last computed by SetCBPosition and passed to CharButton.Init, so positions must be
    /// set before SetCharButtonsInfo runs.
    /// </summary>
    private Vector2 myCharSize = new Vector2();

    /// <summary>
    /// Letters by [row, column]; NULL_CHAR marks an emptied cell and PLACEHOLDER_CHAR a disabled
    /// cell that CharFall neither moves nor fills.
    /// </summary>
    private char[,] map;
    private LevelInfo _levelInfo;

    private int _level;
    private Transform[,] charButtonCells;
    /// <summary>
    /// Buttons in row-major order (index row * mapSize + col); each GameObject name is the
    /// two-digit row-column string used to look it up.
    /// </summary>
    private CharButton[] allCharButtons;
    public static CoreController instance;

    private bool canSwipeChar = true;
    /// <summary>
    /// Starts at (-1, -1, -1) so the first LayoutCharButtons call takes the rebuild branch.
    /// </summary>
    private LevelInfo.SizeInfo lastMapSize = new LevelInfo.SizeInfo(-1, -1, -1);
    /// <summary>
    /// Cells of the current swipe in press order; kept after release until OnErrorAnswer or
    /// OnRightAnswer has used them.
    /// </summary>
    private List<CharVector2> pressedButtons = new List<CharVector2>();
    /// <summary>
    /// (-1, -1) means no swipe has started; lastPressedButtonPos holds the cell before the current
    /// one, which is where a backtrack returns.
    /// </summary>
    private CharVector2 currPressedButtonPos = new CharVector2(-1, -1);
    private CharVector2 lastPressedButtonPos = new CharVector2(-1, -1);

    private List<GameObject> answerLines = new List<GameObject>();
    private List<AnswerBox> allAnswerBoxes = new List<AnswerBox>();
    /// <summary>
    /// answerBoxes[w] holds only the playable letter boxes of word w in letter order, while
    /// allAnswerBoxes also holds inactive and gap boxes.
    /// </summary>
    private List<List<AnswerBox>> answerBoxes = new List<List<AnswerBox>>();
    /// <summary>
    /// answerInfos[w] keeps only positions listed in charIndicesInOrig and allAnswerInfos[w] every
    /// character of wordsOrig[w]; playable positions share one AnswerInfo object in both lists, so
    /// a reveal marked through one is seen through the other.
    /// </summary>
    private List<List<AnswerInfo>> answerInfos = new List<List<AnswerInfo>>();
    private List<List<AnswerInfo>> allAnswerInfos = new List<List<AnswerInfo>>();

    private List<CharVector2> userPressdList = new List<CharVector2>();
    /// <summary>
    /// Divisor giving the gap between cells as a fraction of cell width: with 30, a 174-wide cell
    /// gets a horizontal gap of 5.8.
    /// </summary>
    public float m_kCharSpace = 30f;

    private bool _answerInited;

    public LayoutParam[] layoutParams
    {
        get
        {
            return m_LayoutParams;
        }
    }

    public TweenParam tweenParam
    {
        get
        {
            return m_TweenParam;
        }
    }

    /// <summary>
    /// Yields frameCount frames, then runs the action; with frameCount 0 the action runs before the
    /// first yield, inside StartCoroutine itself.
    /// </summary>
    private IEnumerator ToWaitForFramesDo(int frameCount, Action fuc)
    {
        while (frameCount-- > 0)
        {
            yield return null;
        }
        fuc();
    }

    private void WaitForFramesDo(int frameCount = 1, Action fuc = null)
    {
        StartCoroutine(ToWaitForFramesDo(frameCount, fuc));
    }

    private IEnumerator ToWaitForSecondsDo(float seconds, Action fuc)
    {
        yield return new WaitForSeconds(seconds);
        fuc();
    }

    private void WaitForSecondsDo(float seconds = 1, Action fuc = null)
    {
        StartCoroutine(ToWaitForSecondsDo(seconds, fuc));
    }

    /// <summary>
    /// Polls every frame for the release that ends a swipe; OnFinishSelect does nothing unless a
    /// swipe is under way.
    /// </summary>
    private void Update()
    {
        OnFinishSelect(false);
    }

    private string _pressedString = string.Empty;
    public string pressedString { get { return _pressedString; } }
    /// <summary>
    /// With recover true the string is rebuilt from pressedButtons; with false the current value,
    /// usually just cleared by the caller, is kept. The change event fires in both cases.
    /// </summary>
    private void DisplayPressedText(bool recover = true)
    {
        if (recover)
        {
            _pressedString = GetPressedString();
        }
        onPressedStrChanged.Invoke();
    }

    /// <summary>
    /// Positions come first because SetCBPosition stores the cell size that SetCharButtonsInfo
    /// passes to each button.
    /// </summary>
    public void InitCharacters()
    {
        LayoutCharButtons();
        SetCharButtonsInfo();
    }
    /// <summary>
    /// A full build destroys the previous lines and empties the box lists before generating; with
    /// inReset the existing boxes are kept and only closed and re-hinted. Both paths need CreateMap
    /// to have filled the AnswerInfo lists first.
    /// </summary>
    public void InitAnswer(bool inReset = false)
    {
        if (!inReset)
        {
            if (answerLines != null)
            {
                DestroyAnswerLine();
            }
            allAnswerBoxes.Clear();
            answerBoxes.Clear();
            answerLines.Clear();
        }


        CreateAnswerPool(_levelInfo.mapSize, inReset);

        _answerInited = true;
    }

    private void ParseJsonMapInfo(JSONNode levelJsn)
    {
        _levelInfo = new LevelInfo(levelJsn, _level);
    }

    /// <summary>
    /// Rebuilds play state for the current level: clears any swipe, copies the letter queue into
    /// map row by row and recreates the per-word AnswerInfo lists. For a 3 × 3 level queue index 5
    /// lands in map[1, 2]. Hints are restored from recordInfo, so LoadRecordInfo must have run,
    /// while reveals start false and every word begins unsolved.
    /// </summary>
    private void CreateMap()
    {
        isMoving = false;
        canSwipeChar = true;
        CharVector2.Set(currPressedButtonPos, -1, -1);
        CharVector2.Set(lastPressedButtonPos, -1, -1);
        pressedButtons.Clear();

        map = new char[_levelInfo.mapSize, _levelInfo.mapSize];
        for (int i = 0; i < _levelInfo.mapSize; ++i)
        {
            for (int j = 0; j < _levelInfo.mapSize; ++j)
            {
                map[i, j] = _levelInfo.queue[i * _levelInfo.mapSize + j];
            }
        }

        _answerInited = false;
        answerInfos.Clear();
        allAnswerInfos.Clear();
        var words = _levelInfo.wordsOrig;

        for (var i = 0; i < words.Length; ++i)
        {
            answerInfos.Add(new List<AnswerInfo>());
            allAnswerInfos.Add(new List<AnswerInfo>());
            // Positions in wordsOrig[i] that are playable letters; other positions become inactive
            // infos kept only in allAnswerInfos.
            var places = new List<int>(_levelInfo.charIndicesInOrig[i]);
            int nonPunctCount = -1;
            for (var j = 0; j < words[i].Length; ++j)
            {
                var info = new AnswerInfo();
                info.value = _levelInfo.wordsOrig[i][j].ToString();
                if (places.IndexOf(j) > -1)
                {
                    answerInfos[i].Add(info);
                    nonPunctCount++;
                    // The first recordInfo.hinted[i] playable letters are marked hinted. With
                    // places [0, 1, 3] and a stored count of 2 in a four-character word, positions
                    // 0 and 1 are hinted, 2 is inactive and 3 stays open.
                    if (nonPunctCount < recordInfo.hinted[i])
                    {// hinted.
                        info.hinted = true;
                    }
                }
                else
                {
                    info.inactive = true;
                }
                allAnswerInfos[i].Add(info);
            }
        }
    }

    /// <summary>
    /// Order matters: parsing fills _levelInfo, which sprite setup, record loading and CreateMap
    /// read, and LoadRecordInfo must precede CreateMap because CreateMap reads the loaded hint
    /// counts. Answer boxes and buttons are not built here; Reset shows the follow-up calls.
    /// </summary>
    public void InitLevel(GameMode mode, JSONNode mapInfo, int level, bool isNewLevel)
    {
        gameMode = mode;
        this.isNewLevel = isNewLevel;
        _level = level;
        ParseJsonMapInfo(mapInfo);

        InitCommonSprites(_levelInfo.mapSize);

        TryPressCount = 0;
        _pressedString = string.Empty;
        DisplayPressedText(false);

        LoadRecordInfo();

        CreateMap();

        m_solutionIndex = 0;
        m_inSolution = false;
    }

    [SerializeField]
    private Sprite m_background;
    [SerializeField]
    private Sprite m_pressedBackground;
    [SerializeField]
    private Sprite m_Ansbackground;
    [SerializeField]
    private Sprite m_hintedBackground;
    [SerializeField]
    private Sprite m_revealedBackground;
    [SerializeField]
    private Sprite m_solutionBackground;

    /// <summary>
    /// Character sprites come from the shared serialized fields, answer sprites from the layout
    /// entry for this map size, so mapSize must lie between 1 and the table length.
    /// </summary>
    private void InitCommonSprites(int mapSize)
    {
        m_CharStyle.background = m_background;
        m_CharStyle.pressedBackground = m_pressedBackground;
        m_CharStyle.solBackground = m_solutionBackground;

        LayoutParam ly = m_LayoutParams[mapSize - 1];
        m_AnswerCharStyle.background = ly.answerBg;
        m_AnswerCharStyle.hintedBackground = ly.answerHinted;
        m_AnswerCharStyle.revealedBackground = ly.answerRevealed;
    }

    /// <summary>
    /// Takes both character and answer sprites from the layout entry; unlike InitCommonSprites it
    /// leaves solBackground untouched.
    /// </summary>
    private void InitSprites(int mapSize)
    {
        LayoutParam ly = m_LayoutParams[mapSize - 1];

        m_CharStyle.background = ly.charNormal;
        m_CharStyle.pressedBackground = ly.charSelected;

        m_AnswerCharStyle.background = ly.answerBg;
        m_AnswerCharStyle.hintedBackground = ly.answerHinted;
        m_AnswerCharStyle.revealedBackground = ly.answerRevealed;
    }

    /// <summary>
    /// One-time setup needed before any level is laid out, since LayoutCharButtons finds pool
    /// buttons by the names given here.
    /// </summary>
    public void Init()
    {
        if (m_RestrictAnswerFsize == true)
        {
            for (int k = 0; k < m_LayoutParams.Length; k++)
            {
                // Example with the default 3 × 3 entry (index 2): a character font size of 100
                // becomes round(100 × 112 / 272) = 41. Both fontSizes arrays need at least
                // m_LayoutParams.Length entries.
                m_AnswerCharStyle.fontSizes[k] = Mathf.RoundToInt(m_CharStyle.fontSizes[k] * m_LayoutParams[k].answerSize.x / m_LayoutParams[k].charSize.x);
            }
        }

        // 49 buttons cover the largest, 7 × 7, grid.
        P_PoolHelper.InitPool(m_CharButtonPool, 49);
        for (int i = 0; i < m_CharButtonPool.Count; ++i)
        {
            CharButton cb = m_CharButtonPool.Pool[i].GetComponent<CharButton>();
            // Name is the row digit followed by the column digit, so i = 23 gives "32"; handlers
            // parse pos[0] and pos[1] back into row and column, which works because both stay
            // below 7.
            string btnIdx = (i / 7) + "" + (i % 7);

            m_CharButtonPool.Pool[i].name = btnIdx;
            cb.HoverArea.name = btnIdx;
            cb.ClickArea.name = btnIdx;

            // A press on either area starts a swipe; entering the hover area extends one.
            cb.ClickArea.Add<string>(OnCharBtnClick, cb.ClickArea.name, P_EventType.OnDown);

            cb.HoverArea.Add<string>(OnCharBtnClick, cb.HoverArea.name, P_EventType.OnDown);
            cb.HoverArea.Add<string>(OnCharBtnPointerEnter, cb.HoverArea.name, P_EventType.OnEnter);
        }
    }

    /// <summary>
    /// Called after CharFall has rearranged map: each button still showing a letter takes the
    /// letter now stored at its own cell, and one that receives NULL_CHAR is disabled. Buttons
    /// already showing NULL_CHAR are skipped.
    /// </summary>
    public void UpdateCBCharacter()
    {
        for (int i = 0; i < allCharButtons.Length; ++i)
        {
            if (allCharButtons[i].Character.text != LevelInfo.NULL_CHAR.ToString())
            {
                allCharButtons[i].Character.text = map[int.Parse(allCharButtons[i].name[0].ToString()), int.Parse(allCharButtons[i].name[1].ToString())].ToString();
                if (allCharButtons[i].Character.text == LevelInfo.NULL_CHAR.ToString())
                {
                    allCharButtons[i].CharacterButtonDisable();
                }
            }
        }
    }

    /// <summary>
    /// Shrinks every button that shows a letter to zero scale; empty ones are left as they are.
    /// </summary>
    public void PlayCharExitAnim()
    {
        for (int i = 0; i < allCharButtons.Length; ++i)
        {
            if (allCharButtons[i].Character.text != LevelInfo.NULL_CHAR.ToString())
            {
                RectTweenHelper.Tween(allCharButtons[i].GetComponent<RectTransform>(), Vector2.zero, RectTweenType.LocalScale);
            }
        }
    }

    /// <summary>
    /// Starts a swipe on the given cell, but only while interaction is allowed, no answer animation
    /// holds canSwipeChar off and no swipe is already running. Starting one stops a running hint
    /// gesture unless the solution demo is active.
    /// </summary>
    public void OnCharBtnClick(string pos)
    {
        if (!IsInteractable())
        {
            return;
        }

        if (!canSwipeChar || isMoving)
        {
            return;
        }

        if (currPressedButtonPos.x == -1 && currPressedButtonPos.y == -1)
        {
            if(!inSolution)
            {
                PauseSimulatePlay();
            }
            isMoving = true;
            AudioOnCBClicks(0);

            int row = int.Parse(pos[0].ToString());
            int col = int.Parse(pos[1].ToString());
            FindCharBtn(pos).OnEffectivePress();
            CharVector2.Set(currPressedButtonPos, row, col);
            pressedButtons.Add(new CharVector2(row, col));
            DisplayPressedText();
        }
    }

    /// <summary>
    /// Extends, shortens or starts the swipe as the pointer enters a cell. A cell counts as a
    /// neighbour when row and column each differ by at most one and FilterTwoDirections keeps it,
    /// which leaves six of the eight surrounding cells.
    /// </summary>
    private void OnCharBtnPointerEnter(string pos)
    {
        if (!IsInteractable())
        {
            return;
        }

        if (!canSwipeChar)
        {
            return;
        }

        if (isMoving)
        {
            if (currPressedButtonPos.x != -1 || currPressedButtonPos.y != -1)
            {
                CharButton charBtn = FindCharBtn(pos);
                int row = int.Parse(pos[0].ToString());
                int col = int.Parse(pos[1].ToString());

                bool suit = true;
                if (ifNear(row, currPressedButtonPos.x) && ifNear(col, currPressedButtonPos.y) && FilterTwoDirections(row, col))
                {
                    //restore path
                    if (row == lastPressedButtonPos.x && col == lastPressedButtonPos.y)
                    {
                        // Entering the previous cell steps back: the current cell is released and
                        // dropped, and both markers move one step back along the path. With a
                        // three-cell path the sound index passed is 1, the position of the cell
                        // that becomes current.
                        suit = false;
                        if (pressedButtons.Count > 1)
                        {
                            AudioOnCBClicks(pressedButtons.Count - 2);
                            string lastPressedBtnIdx = pressedButtons[pressedButtons.Count - 1].x.ToString() + pressedButtons[pressedButtons.Count - 1].y.ToString();
                            CharButton lastCharBtn = FindCharBtn(lastPressedBtnIdx);
                            // During the solution demo a cell that lies on the guided path is
                            // released gradually; other cells are released at once.
                            if (inSolution && simulatePlaying && IsCharBtnInParamList(pressedButtons[pressedButtons.Count - 1].x, pressedButtons[pressedButtons.Count - 1].y, tutorialSln[m_solutionIndex]))
                            {
                                lastCharBtn.OnCancelPressGradually();
                            }
                            else
                            {
                                lastCharBtn.OnCancelPress(false, true, false);
                            }
                            
                            pressedButtons.RemoveAt(pressedButtons.Count - 1);
                            CharVector2.Set(currPressedButtonPos, pressedButtons[pressedButtons.Count - 1]);
                            if (pressedButtons.Count > 1)
                            {
                                CharVector2.Set(lastPressedButtonPos, pressedButtons[pressedButtons.Count - 2]);
                            }
                            else
                            {
                                CharVector2.Set(lastPressedButtonPos, -1, -1);
                            }
                            DisplayPressedText();
                        }
                    }
                    //do not repeat
                    else
                    {
                        suit = !IsPressed(row, col);
                    }
                }
                else
                {
                    // Non-neighbouring cells are ignored, so the path cannot jump.
                    suit = false;
                }
                if (suit)
                {
                    // The sound index is the path length before the add, which is the new cell's
                    // zero-based position.
                    AudioOnCBClicks(pressedButtons.Count);
                    CharVector2.Set(lastPressedButtonPos, currPressedButtonPos);
                    CharVector2.Set(currPressedButtonPos, row, col);

                    pressedButtons.Add(new CharVector2(row, col));
                    /* btn pressed*/
                    charBtn.OnEffectivePress();
                    DisplayPressedText();
                }
            }
        }
        else if (Input.GetMouseButton((int)MouseButton.Left))
        {
            // Pointer entered a cell with the left button held but no swipe running, as when a
            // drag began outside the board, so it is treated as a fresh press.
            OnCharBtnClick(pos);
        }
    }

    /// <summary>
    /// Linear search by GameObject name; returns null when no button carries that name.
    /// </summary>
    private CharButton FindCharBtn(string pos)
    {
        for (int i = 0; i < allCharButtons.Length; ++i)
        {
            if (allCharButtons[i].name == pos)
            {
                return allCharButtons[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Builds the same two-digit row-column name that Init assigns.
    /// </summary>
    public CharButton FindCharBtn(int x, int y)
    {
        string pos = x.ToString() + y.ToString();
        for (int i = 0; i < allCharButtons.Length; i++)
        {
            if (allCharButtons[i].name == pos)
            {
                return allCharButtons[i];
            }
        }
        return null;
    }

    private bool ifNear(int a, int b)
    {
        return Mathf.Abs(a - b) <= 1;
    }

    private bool IsPressed(int x, int y)
    {
        for (int i = pressedButtons.Count - 1; i >= 0; --i)
        {
            if (pressedButtons[i].x == x && pressedButtons[i].y == y)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Judges the swipe when the left button is released, or at once with ignoreInput. Interaction
    /// is switched off until the error or success path turns it back on. The markers and the shown
    /// string are cleared here, but pressedButtons is left for OnErrorAnswer or OnRightAnswer,
    /// which read it.
    /// </summary>
    public void OnFinishSelect(bool ignoreInput = false)
    {
        if (isMoving && canSwipeChar)
        {
            if (Input.GetMouseButtonUp((int)MouseButton.Left) || ignoreInput)
            {
                TryPressCount++;
                interactable = false;
                // pressedString was built by DisplayPressedText during the swipe and is still
                // intact at this point.
                int rightAnswerIdx = GetRightAnswerIndex(pressedString);
                if (rightAnswerIdx > -1)
                {//right
                    // Debug gate: with checkSolution set, a correct word made while a guide plays
                    // is rejected unless its cells match the current tutorial path, and
                    // SolutionEqual advances m_solutionIndex on a match.
                    if (checkSolution && simulatePlaying && !(tutorialSln != null && tutorialSln.Count > 0 && SolutionEqual(pressedButtons)))
                    {
                        OnErrorAnswer();
                        if (!inSolution)
                        {
                            ResumeSimulatePlay();
                        }
                    }
                    else
                    {
                        if(simulateCoroutine !=null)
                        {
                            PauseSimulatePlay();
                        }
                        List<int> indices = new List<int>();
                        // Counted before OnRightAnswer marks the word revealed, so with three
                        // unsolved words including this one the sound receives 3.
                        GetUnrevealedAnswerIndices(ref indices);

                        if (m_CharFallAudioDelayTime == 0)
                        {
                            AudioOnRightAnswer(indices.Count);
                        }
                        else
                        {
                            StartCoroutine(DelayAudioOnRightAnswer(m_CharFallAudioDelayTime, indices.Count));
                        }
                        
                        // The coroutine runs synchronously up to its first yield, so the word is
                        // already marked revealed and saved when the lines below reset the swipe
                        // state.
                        StartCoroutine(OnRightAnswer(rightAnswerIdx));
                    }
                }
                else
                {
                    OnErrorAnswer();
                    if (!inSolution)
                    {
                        ResumeSimulatePlay();
                    }
                }
                CharVector2.Set(currPressedButtonPos, -1, -1);
                CharVector2.Set(lastPressedButtonPos, -1, -1);
                _pressedString = string.Empty;
                DisplayPressedText(false);
            }
        }
    }

    /// <summary>
    /// Compares pressedButtons and the current tutorial path without regard to order: each tutorial
    /// cell removes its first equal entry from a copy of the pressed list, using CharVector2's ==
    /// operator, and the match succeeds when the copy ends empty. A success also advances
    /// m_solutionIndex, so it should run once per judged swipe.
    /// </summary>
    private bool SolutionEqual(List<CharVector2> pressedButtons)
    {
        if (tutorialSln == null || tutorialSln.Count == 0)
        {
            return false;
        }
        List<CharVector2> listTep = new List<CharVector2>(pressedButtons);
        if (tutorialSln.Count > 0)
        {
            for (int i = 0; i < tutorialSln[m_solutionIndex].Count ; i++)
            {
                for (int j = 0; j < listTep.Count; j++)
                {
                    if (listTep[j] == tutorialSln[m_solutionIndex][i])
                    {
                        listTep.RemoveAt(j);
                        break;
                    }

                }
            }
            if (listTep.Count != 0)
            {
                return false;
            }
            else
            {
                m_solutionIndex++;
            }
            
        }
        return true;
    }

    /// <summary>
    /// Releases every pressed button, clears the path and hands input back; cells of the guided
    /// path fade back gradually during the solution demo.
    /// </summary>
    private void OnErrorAnswer()
    {
        for (int i = 0; i < pressedButtons.Count; ++i)
        {
            CharButton charBtn = FindCharBtn(pressedButtons[i].x, pressedButtons[i].y);
            if (inSolution && IsCharBtnInParamList(pressedButtons[i].x, pressedButtons[i].y, tutorialSln[m_solutionIndex]))
            {
                charBtn.OnCancelPressGradually();
            }
            else
            {
                charBtn.OnCancelPress(false, true, false);
            }
        }
        // Single-cell wrong swipes are counted up to 4 and the event fires on the third, so it is
        // raised once.
        if (pressedButtons.Count == 1 && clickCount < 4)
        {
            clickCount++;
            if (clickCount == 3)
            {
                onCharClickOver.Invoke();
            }
        }
        pressedButtons.Clear();
        isMoving = false;
        interactable = true;
    }

    /// <summary>
    /// Sequence for a found word: mark its letters revealed and save, fly the pressed letters into
    /// their boxes, let the grid fall, return buttons to the container and reread letters from map.
    /// canSwipeChar, isMoving and interactable keep input blocked until 0.3 s after the fall. It
    /// ends with level-up when no word is left, the stuck event when ifMapStuck returns true, or
    /// otherwise by resuming the guide.
    /// </summary>
    private IEnumerator OnRightAnswer(int answerIdx)
    {
        canSwipeChar = false;
        for (int i = 0; i < answerInfos[answerIdx].Count; i++)
        {
            answerInfos[answerIdx][i].revealed = true;
        }
        // Once the record marks the level solved, this path does not write it again.
        if (!recordInfo.isSolved)
        {
            SaveRecordInfo();
        }

        onWordRight.Invoke();
        yield return StartCoroutine(PressedCharBtnToAnswerBox(answerIdx));
        yield return StartCoroutine(CharFall());
        for (int i = 0; i < allCharButtons.Length; ++i)
        {
            allCharButtons[i].ResetAfterTween(m_CharContainer.transform);
        }
        UpdateCBCharacter();
        // Cleared only now, after the fly and fall animations have read the path.
        pressedButtons.Clear();
        yield return new WaitForSeconds(0.3f);

        isMoving = false;
        interactable = true;
        canSwipeChar = true;

        if (IsAllAnswerRight())
        {
            OnWinSaveRecordInfo();
            onLevelUp.Invoke();
        }
        else if (IsStuck())
        {
            onStuck.Invoke();
        }
        else
        {
            ResumeSimulatePlay();
        }
    }

    public bool IsAllAnswerRight()
    {
        List<int> indices = new List<int>();
        GetUnrevealedAnswerIndices(ref indices);
        if (indices.Count < 1)
        {
            return true;
        }
        return false;
    }

    private bool IsStuck()
    {
        List<int> indices = new List<int>();
        GetUnrevealedAnswerIndices(ref indices);

        List<string> strs = new List<string>();
        foreach (int i in indices)
        {
            strs.Add(_levelInfo.words[i]);
        }

        return LevelFactory.ifMapStuck(map, _levelInfo.mapSize, strs);
    }

    /// <summary>
    /// Pairs the i-th pressed cell with the i-th playable box of the word, which lines up because
    /// the pressed string equalled the word letter for letter. Each letter leaves
    /// charRevealInterval after the previous one, and its box opens charRevealTime after it sets
    /// off.
    /// </summary>
    private IEnumerator PressedCharBtnToAnswerBox(int answerIdx)
    {
        var selectedBoxes = new List<AnswerBox>(answerBoxes[answerIdx]);
        Vector3 toScale;
        if (!m_AnimParam.toAnswerBoxAutoScale)
        {
            toScale = m_AnimParam.toAnswerBoxCharScale;
        }
        else
        {
            // Auto scale is box size over button size, taken from the first box and the first
            // button; a 70-wide box and a 175-wide button give 0.4.
            toScale = new Vector3(selectedBoxes[0].preferredWidth / allCharButtons[0].preferredWidth,
                                selectedBoxes[0].preferredHeight / allCharButtons[0].preferredHeight, 1);
        }
        for (int i = 0; i < pressedButtons.Count; i++)
        {
            string pos = pressedButtons[i].x.ToString() + pressedButtons[i].y;
            CharButton charBtn = FindCharBtn(pos);
            charBtn.StopAllCoroutines();

            StartCoroutine(AnswerBoxToOpen(selectedBoxes[i]));
            CharIntoBoxTween(charBtn, selectedBoxes[i], toScale);
            yield return new WaitForSeconds(m_TweenParam.charRevealInterval);
        }

    }

    private IEnumerator AnswerBoxToOpen(AnswerBox answerBox)
    {
        yield return new WaitForSeconds(m_TweenParam.charRevealTime);
        answerBox.ToOpen(m_AnimParam.reavealAnswerUseAnim);
    }

    /// <summary>
    /// Waits for the flight, reports the letter, and also reports the word when letterIdx reaches
    /// words[wordIdx].Length - 1, its last letter.
    /// </summary>
    private IEnumerator HandleCharIntoBoxTween(int wordIdx, int letterIdx)
    {
        yield return new WaitForSeconds(m_TweenParam.charRevealTime);
        onLetterRevealed.Invoke(wordIdx, letterIdx);
        var word = _levelInfo.words[wordIdx];
        if (letterIdx >= word.Length - 1)
        {
            onWordRevealed.Invoke(wordIdx);
        }
    }

    /// <summary>
    /// The box is briefly reparented to the animation layer to read its position in that layer's
    /// space, then put back, so the button, which tweens inside the animation layer, can fly
    /// straight to it.
    /// </summary>
    private void CharIntoBoxTween(CharButton charBtn, AnswerBox answerBox,Vector3 toScale)
    {
        Transform answerBoxFather = answerBox.transform.parent;
        answerBox.transform.SetParent(m_AnimLayer.transform);
        Vector3 toPos = answerBox.GetComponent<RectTransform>().localPosition;
        answerBox.transform.SetParent(answerBoxFather);
        charBtn.TweenOnToAnswerBox(toPos, toScale, m_TweenParam.charRevealTime, m_AnimLayer.transform);
        StartCoroutine(HandleCharIntoBoxTween(answerBox.WordIndex, answerBox.CharIndex));
    }

    /// <summary>
    /// Empties the found cells, then in each column moves letters toward row 0, the lowest row on
    /// screen, each empty cell taking the nearest letter above it while the button holding that
    /// letter is tweened down. Example column, rows 0 to 3 = A, empty, empty, B: row 1 takes B,
    /// leaving A, B, empty, empty; at row 2 nothing is left above, so the column ends. Only map
    /// changes; button letters are reread later by UpdateCBCharacter.
    /// </summary>
    private IEnumerator CharFall()
    {
        bool ifFall = false;
        for (int i = 0; i < pressedButtons.Count; ++i)
        {
            map[pressedButtons[i].x, pressedButtons[i].y] = LevelInfo.NULL_CHAR;
        }
        for (int col = 0; col < _levelInfo.mapSize; ++col)
        {
            for (int row = 0; row < _levelInfo.mapSize - 1; ++row)
            {
                if (map[row, col] == LevelInfo.NULL_CHAR)
                {
                    for (int k = row + 1; k < _levelInfo.mapSize; ++k)
                    {
                        if (map[k, col] != LevelInfo.NULL_CHAR && map[k, col] != LevelInfo.PLACEHOLDER_CHAR)
                        {
                            char temp = map[k, col];
                            map[k, col] = map[row, col];
                            map[row, col] = temp;

                            CharButton needMove = FindCharBtn(k, col);
                            Vector3 moveTo = FindCharBtn(row, col).mPos;
                            needMove.TweenOnFall(moveTo, m_TweenParam.charFallTime, m_AnimLayer.transform);

                            ifFall = true;

                            break;
                        }
                        else if (k == _levelInfo.mapSize - 1)
                        {
                            // No letter above: pushing row past the end stops the scan of this
                            // column.
                            row = _levelInfo.mapSize;
                        }
                    }
                }
            }
        }

        // Callers wait in either case: the fall time if anything moved, otherwise the reveal time.
        if (ifFall)
        {
            yield return new WaitForSeconds(m_TweenParam.charFallTime);
        }
        else
        {
            yield return new WaitForSeconds(m_TweenParam.charRevealTime);
        }
    }

    /// <summary>
    /// Returns the first unrevealed word equal to the swipe, or -1; when a word appears twice the
    /// lower index is taken first and the other stays for a later swipe.
    /// </summary>
    private int GetRightAnswerIndex(string word)
    {
        int rightAnswerIdx = -1;
        List<int> indices = new List<int>();
        GetUnrevealedAnswerIndices(ref indices);
        for (int i = 0; i < _levelInfo.words.Length; ++i)
        {
            if (word == _levelInfo.words[i] && indices.IndexOf(i) > -1)
            {
                rightAnswerIdx = i;
                break;
            }
        }
        return rightAnswerIdx;
    }
    private void OpenCharLayoutConstraint()
    {

    }

    /// <summary>
    /// Yielding a plain value waits one frame, after which each button's SetPos runs.
    /// </summary>
    private IEnumerator CloseCharLayoutConstraint()
    {
        yield return 10;
        for (int i = 0; i < allCharButtons.Length; i++)
        {
            allCharButtons[i].SetPos();
        }


    }

    /// <summary>
    /// A new grid size returns all buttons to the pool and claims, by name, one button per cell;
    /// the same size reuses allCharButtons. Either way each button is activated, parented to the
    /// character container at unit scale and placed by SetCBPosition.
    /// </summary>
    private void LayoutCharButtons()
    {
        if (_levelInfo.mapSizeInfo != lastMapSize)
        {

            P_PoolHelper.BackToPool(m_CharButtonPool);
            lastMapSize = _levelInfo.mapSizeInfo;

            OpenCharLayoutConstraint();
            allCharButtons = new CharButton[_levelInfo.mapSize * _levelInfo.mapSize];

            for (int row = 0; row < _levelInfo.mapSize; ++row)
            {
                for (int col = 0; col < _levelInfo.mapSize; ++col)
                {
                    int idx = row * _levelInfo.mapSize + col;
                    var posIdx = row + "" + col;
                    GameObject btn = null;
                    for (int i = 0; i < m_CharButtonPool.Count; ++i)
                    {
                        if (m_CharButtonPool.Pool[i].name == posIdx)
                        {
                            btn = m_CharButtonPool.Pool[i];
                            break;
                        }
                    }
                    btn.SetActive(true);
                    btn.transform.SetParent(m_CharContainer.transform, true);
                    btn.transform.localScale = Vector3.one;
                    SetCBPosition(btn, row, col, _levelInfo.placeholderSize);

                    allCharButtons[idx] = btn.GetComponent<CharButton>();
                }
            }
        }
        else
        {
            OpenCharLayoutConstraint();

            for (int i = 0; i < allCharButtons.Length; i++)
            {
                // Moving every button out and back in appends each to the container's child list
                // in array order, since SetParent puts a transform last among its new siblings.
                allCharButtons[i].transform.SetParent(m_AnimLayer.transform, true);
            }
            for (int i = 0; i < allCharButtons.Length; i++)
            {
                allCharButtons[i].gameObject.SetActive(true);
                allCharButtons[i].transform.SetParent(m_CharContainer.transform, true);
                allCharButtons[i].transform.localScale = Vector3.one;
                SetCBPosition(allCharButtons[i].gameObject, i / _levelInfo.mapSize, i % _levelInfo.mapSize, _levelInfo.placeholderSize);
                //didn't change the size of charbtn
            }
        }
        StartCoroutine(CloseCharLayoutConstraint());
    }

    private IEnumerator AutoEnable(float delay)
    {
        yield return new WaitForSeconds(delay);
        interactable = true;
    }

    /// <summary>
    /// Pops the buttons in one after another and then runs the callback. Input is off throughout
    /// and comes back afterwards, except in the solution demo, where SetSolutionCharBtns re-enables
    /// it.
    /// </summary>
    private IEnumerator CharEnterAnim(Action callback = null, int delayFrame = 0)
    {
        interactable = false;
        for (int i = 0; i < delayFrame; ++i)
        {
            yield return null;
        }

        #region CalcIntervalBasedOnNumberOfTilesOnScreen
        float begin = 0.03f;
        float end = 0.001f;
        float maxi = 49f;
        float mini = 4f;
        // Interval between tiles falls linearly with tile count: 4 tiles give 0.03 s, 49 give
        // 0.001 s, and a 5 × 5 grid gives 0.001 + 24 × 0.029 / 45 ≈ 0.0165 s.
        float interval = end + (maxi - levelInfo.mapSize * levelInfo.mapSize) * (begin - end) / (maxi - mini);
        #endregion

        #region CalcInitTime
        begin = 0.2f;
        end = 0.12f;
        maxi = m_LayoutParams[1].charSize.x;
        mini = m_LayoutParams[6].charSize.x;
        // Pop time scales with this size's charSize.x between entry 6 (0.12 s) and entry 1 (0.2
        // s); with the default table a 3 × 3 grid gets 0.12 + 162 × 0.08 / 306 ≈ 0.162 s. The
        // result overwrites charInitTime.
        m_TweenParam.charInitTime = end + (m_LayoutParams[levelInfo.mapSize - 1].charSize.x - mini) * (begin - end)
                                                / (maxi - mini);
        #endregion

        for (int i = 0; i < allCharButtons.Length;)
        {
            yield return new WaitForSeconds(interval);
            if (allCharButtons[i].Character.text != LevelInfo.NULL_CHAR.ToString())
            {
                allCharButtons[i].TweenOnInit();
            }
            ++i;
        }

        // Waits one pop time plus 0.1 s after the last tile starts before calling back.
        yield return new WaitForSeconds(m_TweenParam.charInitTime + 0.1f);
        if (callback != null)
        {
            callback();
        }

        if (!inSolution)
        {
            interactable = true;
        }
    }

    public void PlayCharEnterAnim(Action callback = null, int delayFrame = 0)
    {
        StartCoroutine(CharEnterAnim(callback, delayFrame));
    }

    /// <summary>
    /// Gives each button the letter at the cell its name encodes, with the font size for this map
    /// size and the cell size stored by SetCBPosition; empty and placeholder cells are disabled.
    /// </summary>
    private void SetCharButtonsInfo()
    {
        for (int i = 0; i < allCharButtons.Length; ++i)
        {
            string text = map[
                int.Parse(allCharButtons[i].name[0].ToString()),
                int.Parse(allCharButtons[i].name[1].ToString())
            ].ToString();

            m_CharStyle.fontSize = m_CharStyle.fontSizes[_levelInfo.mapSize - 1];
            allCharButtons[i].Init(_levelInfo.mapSize, text, m_CharStyle, myCharSize);
            if (allCharButtons[i].Character.text == LevelInfo.NULL_CHAR.ToString())
            {
                allCharButtons[i].CharacterButtonDisable();
            }
            if (allCharButtons[i].Character.text == LevelInfo.PLACEHOLDER_CHAR.ToString())
            {
                allCharButtons[i].CharacterButtonDisable();
            }
        }
    }

    /// <summary>
    /// Restores the hinted look after boxes are set up; j indexes both answerBoxes[i] and
    /// answerInfos[i] because both list playable letters in the same order.
    /// </summary>
    private void SetActiveAnswerBoxesState()
    {
        for (int i = 0; i < answerBoxes.Count; ++i)
        {
            for (int j = 0; j < answerBoxes[i].Count;++j)
            {
                if (answerBoxes[i][j].CharIndex > -1)
                {
                    if (answerInfos[i][j].hinted)
                    {
                        HintAnswerBox(answerBoxes[i][j]);
                    }
                }
            }
        }
    }

    private void HintAnswerBox(AnswerBox box)
    {
        box.ToHinted();
    }

    /// <summary>
    /// Skips gap boxes, whose CharIndexOfAll is negative. On reset it only closes the remaining
    /// boxes; otherwise each gets its character, the font size for this map size and a width of
    /// answerSize.x, scaled by punctuationSize.x for punctuation or spaceSize.x for NULL_CHAR.
    /// </summary>
    private void SetAllAnswerBoxInfo(bool inReset = false)
    {
        for (int i = 0; i < allAnswerBoxes.Count; ++i)
        {
            if (allAnswerBoxes[i].CharIndexOfAll > -1)
            {
                if (inReset)
                {
                    allAnswerBoxes[i].ToCloseInReset();
                    continue;
                }
                int wordIdx = allAnswerBoxes[i].WordIndex;
                int charIdx = allAnswerBoxes[i].CharIndexOfAll;
                string value = allAnswerInfos[wordIdx][charIdx].value;
                int lIdx = _levelInfo.mapSize - 1;
                var size = m_LayoutParams[lIdx].answerSize;
                if (LevelInfo.PUNCTUATION_SET.Contains(value))
                {
                    size.x = size.x * m_LayoutParams[lIdx].punctuationSize.x;
                }
                else if (value == LevelInfo.NULL_CHAR.ToString())
                {
                    size.x = size.x * m_LayoutParams[lIdx].spaceSize.x;
                }

                m_AnswerCharStyle.fontSize = m_AnswerCharStyle.fontSizes[lIdx];
                allAnswerBoxes[i].Init(value, _levelInfo.mapSize, m_AnswerCharStyle, size);
                // GenerateAnswerLine assigns CharIndex only to positions listed in
                // charIndicesInOrig; a box whose CharIndex is negative gets the inactive look.
                if (allAnswerBoxes[i].CharIndex < 0)
                {
                    allAnswerBoxes[i].SetInactiveDisplay();
                }
            }
        }
    }

    /// <summary>
    /// Lets the vertical layout group arrange the answer lines for two frames, then switches it off
    /// so it stops moving them.
    /// </summary>
    public void RebuildAnswerLayout()
    {
        m_AnswerContainer.GetComponent<VerticalLayoutGroup>().enabled = true;
        WaitForFramesDo(2, () =>
        {
            m_AnswerContainer.GetComponent<VerticalLayoutGroup>().enabled = false;
        });
    }

    /// <summary>
    /// Builds one horizontal line for the given words, continuing the global word numbering through
    /// beginWordIdx so answerBoxes stays indexed by word. Each character of wordsOrig gets a box,
    /// playable ones also get a running CharIndex and a place in answerBoxes, and a gap box follows
    /// every word but the line's last.
    /// </summary>
    private void GenerateAnswerLine(List<List<AnswerInfo>> wordsInLine, ref int beginWordIdx, int paramIdx)
    {
        var answerLine = new GameObject("AnswerLine");
        var lineComp = answerLine.AddComponent<HorizontalLayoutGroup>();
        answerLine.transform.SetParent(m_AnswerContainer.transform, true);
        answerLine.transform.localScale = Vector3.one;
        var lineSize = answerLine.AddComponent<LayoutElement>();
        lineComp.childAlignment = TextAnchor.MiddleCenter;
        lineComp.childForceExpandWidth = false;
        lineComp.childForceExpandHeight = false;
        lineComp.spacing = m_LayoutParams[paramIdx].spacing.x;
        answerLines.Add(answerLine);

        float preferredwidth = 0;
        for (int i = 0; i < wordsInLine.Count; ++i)
        {
            answerBoxes.Add(new List<AnswerBox>());
            var word = wordsInLine[i];
            var places = new List<int>(_levelInfo.charIndicesInOrig[beginWordIdx]);
            int nonPunctCount = -1;
            AnswerBox lastLetter = null;
            for (int j = 0; j < word.Count; ++j)
            {
                GameObject letter = Instantiate(m_AnswerCharPrefab);
                letter.transform.SetParent(answerLine.transform, true);
                letter.transform.localScale = Vector3.one;
                letter.name = allAnswerInfos[beginWordIdx][j].value;
                var comp = letter.GetComponent<AnswerBox>();
                lastLetter = comp;
                comp.WordIndex = beginWordIdx;
                comp.CharIndexOfAll = j;
                if (places.IndexOf(j) > -1)
                {
                    nonPunctCount++;
                    comp.CharIndex = nonPunctCount;
                    answerBoxes[beginWordIdx].Add(comp);
                }
                allAnswerBoxes.Add(comp);
                // Width estimate adds box width plus spacing per character, then drops the
                // trailing spacing after the word: three 74-wide boxes with spacing 81 give 3 ×
                // 155 − 81 = 384.
                preferredwidth += m_LayoutParams[paramIdx].answerSize.x + m_LayoutParams[paramIdx].spacing.x;
            }
            preferredwidth -= m_LayoutParams[paramIdx].spacing.x;
            if (i < wordsInLine.Count - 1)
            {
                GameObject space = Instantiate(m_AnswerCharPrefab);
                space.transform.SetParent(answerLine.transform, true);
                space.transform.localScale = Vector3.one;
                space.name = "Space_" + -i;
                var comp = space.GetComponent<AnswerBox>();
                comp.WordIndex = beginWordIdx;
                // Spacers carry negative indices (-i - 1) so they are never treated as letters.
                comp.CharIndex = -i - 1;
                comp.CharIndexOfAll = -i - 1;

                var size = m_LayoutParams[paramIdx].answerSize;
                size.x = size.x * m_LayoutParams[paramIdx].spaceSize.x;
                // After a punctuation character the gap is narrowed by one spacing.
                if (LevelInfo.PUNCTUATION_SET.Contains(allAnswerInfos[lastLetter.WordIndex][lastLetter.CharIndexOfAll].value))
                {
                    size.x -= m_LayoutParams[paramIdx].spacing.x;
                }
                m_AnswerCharStyle.fontSize = m_AnswerCharStyle.fontSizes[paramIdx];
                comp.Init(LevelInfo.SPACE_CHAR.ToString(), _levelInfo.mapSize, m_AnswerCharStyle, size);
                comp.SetEmptyDisplay();

                preferredwidth += size.x;
            }

            // Set after each word, so the line ends with the running total for all its words.
            lineSize.minWidth = preferredwidth;
            lineSize.minHeight = m_LayoutParams[paramIdx].answerSize.y;
            beginWordIdx = beginWordIdx + 1;
        }
    }

    private Vector2 GetAnswerSpacing(int mapSize)
    {
        return Vector2.zero;
    }

    /// <summary>
    /// Greedy line wrapping: a line takes words while letters plus one per gap stay below
    /// maxCountInLine. With a limit of 10 and words of 4, 3 and 5 letters, the first line holds 4 +
    /// 1 + 3 = 8 and adding the third would reach 14, so that word opens the second line. A word
    /// longer than the limit still gets a line of its own.
    /// </summary>
    private void GenerateAnswerBoxes(int mapSize)
    {
        m_AnswerContainer.GetComponent<VerticalLayoutGroup>().spacing = m_LayoutParams[mapSize -1].spacing.y;
        var allWordInfos = new List<List<AnswerInfo>>(allAnswerInfos);
        var wordsInLine = new List<List<AnswerInfo>>();
        var paramIdx = mapSize - 1;
        int maxInLine = m_LayoutParams[paramIdx].maxCountInLine;
        var beginWordIdx = 0;
        bool lineGeneratePending = false;
        var total = 0;
        while (allWordInfos.Count > 0)
        {
            if (total == 0)
            {
                wordsInLine.Add(allWordInfos[0]);
                total += allWordInfos[0].Count;
                allWordInfos.RemoveAt(0);
                if (allWordInfos.Count <= 0)
                {
                    lineGeneratePending = true;
                }
            }
            else if (maxInLine > (total + 1 + allWordInfos[0].Count))
            {// 1 is count of space
                wordsInLine.Add(allWordInfos[0]);
                total += 1 + allWordInfos[0].Count;
                allWordInfos.RemoveAt(0);
                if (allWordInfos.Count <= 0)
                {
                    lineGeneratePending = true;
                }
            }
            else
            {// one column reach max count.
                // The pending word is not consumed, so the next pass opens a new line with it.
                lineGeneratePending = true;
            }

            if (lineGeneratePending)
            {
                GenerateAnswerLine(wordsInLine, ref beginWordIdx, paramIdx);
                wordsInLine.Clear();
                total = 0;
                lineGeneratePending = false;
            }
        }
    }

    /// <summary>
    /// Repeats the wrapping rule of GenerateAnswerBoxes without creating objects, so the two must
    /// change together; the 4, 3, 5 example with a limit of 10 counts 2 lines. It reads
    /// allAnswerInfos, which CreateMap fills.
    /// </summary>
    public int CalcAnswerLineCount()
    {
        if (_levelInfo == null)
        {
            Debug.LogError("level no init.");
        }
        var allWordInfos = new List<List<AnswerInfo>>(allAnswerInfos);
        var paramIdx = _levelInfo.mapSize - 1;
        int maxInLine = m_LayoutParams[paramIdx].maxCountInLine;
        bool lineGeneratePending = false;
        var total = 0;
        int lineCount = 0;
        while (allWordInfos.Count > 0)
        {
            if (total == 0)
            {
                total += allWordInfos[0].Count;
                allWordInfos.RemoveAt(0);
                if (allWordInfos.Count <= 0)
                {
                    lineGeneratePending = true;
                }
            }
            else if (maxInLine > (total + 1 + allWordInfos[0].Count))
            {// 1 is count of space
                total += 1 + allWordInfos[0].Count;
                allWordInfos.RemoveAt(0);
                if (allWordInfos.Count <= 0)
                {
                    lineGeneratePending = true;
                }
            }
            else
            {// one column reach max count.
                lineGeneratePending = true;
            }

            if (lineGeneratePending)
            {
                lineCount++;
                total = 0;
                lineGeneratePending = false;
            }
        }
        return lineCount;
    }

    /// <summary>
    /// Layout groups are on while boxes are created and sized and go off a frame later; that
    /// coroutine runs on GameApp.Instance, so StopAllCoroutines on this component does not cancel
    /// it.
    /// </summary>
    private void CreateAnswerPool(int mapSize, bool inReset = false)
    {
        if (!inReset)
        {
            OpenAnswerLayoutConstraint();
            GenerateAnswerBoxes(mapSize);
        }
        SetAllAnswerBoxInfo(inReset);
        SetActiveAnswerBoxesState();
        GameApp.Instance.StartCoroutine(CloseAnswerLayoutConstraint());
    }

    private void OpenAnswerLayoutConstraint()
    {
        m_AnswerContainer.GetComponent<VerticalLayoutGroup>().enabled = true;
        for (int i = 0; i < answerLines.Count; i++)
        {
            answerLines[i].GetComponent<HorizontalLayoutGroup>().enabled = true;
        }
    }

    IEnumerator CloseAnswerLayoutConstraint()
    {
        yield return null;
        m_AnswerContainer.GetComponent<VerticalLayoutGroup>().enabled = false;
        for (int i = 0; i < answerLines.Count; i++)
        {
            answerLines[i].GetComponent<HorizontalLayoutGroup>().enabled = false;
        }
    }

    /// <summary>
    /// Destroys the line objects with their boxes immediately, so old lines do not linger beside
    /// rebuilt ones; InitAnswer clears the lists afterwards.
    /// </summary>
    public void DestroyAnswerLine()
    {
        for (int i = 0; i < answerLines.Count; i++)
        {
            DestroyImmediate(answerLines[i]);
        }
    }

    /// <summary>
    /// charIdx counts playable letters only, skipping inactive positions.
    /// </summary>
    public AnswerBox GetAnswerBox(int wordIdx, int charIdx)
    {
        return answerBoxes[wordIdx][charIdx];
    }

    public List<AnswerBox> GetAnswerBoxes(int wordIdx)
    {
        return answerBoxes[wordIdx];
    }

    public void PlayAnswerExitAnim()
    {
    }

    public void PlayAnswerEnterAnim()
    {
    }

    public LevelInfo levelInfo
    {
        get
        {
            return _levelInfo;
        }
    }

    public int level
    {
        get
        {
            return _level;
        }
    }

    public bool answerInited
    {
        get
        {
            return _answerInited;
        }
    }

    /// <summary>
    /// A word is judged by its first playable letter, which works because OnRightAnswer marks all
    /// its letters together; each word needs at least one playable letter.
    /// </summary>
    private void GetUnrevealedAnswerIndices(ref List<int> indices)
    {
        indices.Clear();
        for (int i = 0; i < answerInfos.Count; ++i)
        {
            if (answerInfos[i][0].revealed == false)
            {
                indices.Add(i);
            }
        }
    }

    /// <summary>
    /// Concatenates map letters along the path; cells holding C, A, T give "CAT".
    /// </summary>
    private string GetPressedString()
    {
        string str = string.Empty;
        for (int i = 0; i < pressedButtons.Count; ++i)
        {
            str += map[pressedButtons[i].x, pressedButtons[i].y].ToString();
        }
        return str;
    }

    /// <summary>
    /// Stops animations and the guide, disables the buttons and drops the level, after which Reset
    /// does nothing until InitLevel runs again.
    /// </summary>
    public void UninitLevel()
    {
        StopAllCoroutines();
        StopSimulatePlay();
        if (allCharButtons != null)
        {
            for (int i = 0; i < allCharButtons.Length; ++i)
            {
                allCharButtons[i].CharacterButtonDisable();
            }
        }
        _levelInfo = null;
    }

    /// <summary>
    /// Restarts the current level from its queue while keeping saved hints. StopSimulatePlay clears
    /// the solution flag, so the requested inSolution is set after it, and the map is rebuilt
    /// before answers and buttons because both read it.
    /// </summary>
    public void Reset(Action callback = null, bool inSolution = false, int delayFrame = 0, bool inReset = false)
    {
        if (_levelInfo != null)
        {
            StopAllCoroutines();
            StopSimulatePlay();
            this.inSolution = inSolution;
            _pressedString = string.Empty;
            DisplayPressedText(false);
            CreateMap();
            InitAnswer(inReset);
            InitCharacters();
            PlayCharEnterAnim(callback, delayFrame);
        }
    }

    public bool IsSolved()
    {
        bool solved = true;
        for (int i = 0; i < answerInfos.Count; ++i)
        {
            if (!answerInfos[i][0].revealed)
            {
                solved = false;
                break;
            }
        }
        return solved;
    }

    private void AudioOnCBClicks(int index)
    {
        if (CharPressedSoundAction != null)
        {
            CharPressedSoundAction(index);
        }
    }

    private IEnumerator DelayAudioOnRightAnswer(float delayTime, int index, bool ifLast = false)
    {
        yield return new WaitForSeconds(delayTime);
        AudioOnRightAnswer(index, ifLast);
    }

    private void AudioOnRightAnswer(int index, bool ifLast = false)
    {
        if (WordRightSoundAction != null)
        {
            WordRightSoundAction(index, ifLast);
        }
    }

    /// <summary>
    /// Picks, among unrevealed words, the one whose earliest unhinted letter has the smallest
    /// position, ties going to the lower word. If word 0 has its first two letters hinted and word
    /// 1 its first one, word 1 is hinted next.
    /// </summary>
    private int GetNextHintWordIndex()
    {
        int wordIdx = -1;
        int minCharIdx = int.MaxValue;
        for (int i = 0; i < answerInfos.Count; ++i)
        {
            if (answerInfos[i][0].revealed)
            {
                continue;
            }
            for (int j = 0; j < answerInfos[i].Count; ++j)
            {
                if (!answerInfos[i][j].hinted && j < minCharIdx)
                {
                    minCharIdx = j;
                    wordIdx = i;
                }
            }
        }
        return wordIdx;
    }

    /// <summary>
    /// True when some letter is neither revealed nor hinted; CanUseSolution is its negation.
    /// </summary>
    public bool CanUseHint()
    {
        bool canUse = false;
        for (int i = 0; i < answerInfos.Count; ++i)
        {
            for (int j = 0; j < answerInfos[i].Count; ++j)
            {
                if (!answerInfos[i][j].revealed && !answerInfos[i][j].hinted)
                {
                    canUse = true;
                    break;
                }
            }
        }
        return canUse;
    }

    public bool CanUseSolution()
    {
        return !CanUseHint();
    }

    /// <summary>
    /// UseHint returns this: true while the level is unsolved and the record has not marked the
    /// hinted word revealed.
    /// </summary>
    private bool IsHintConsumed(int hintWordIndex)
    {
        return !IsSolved() && !recordInfo.revealed[hintWordIndex];
    }

    /// <summary>
    /// Hints the first unhinted letter of the chosen word and updates its box, then saves unless
    /// the record is already solved or saveHintInfo is false.
    /// </summary>
    public bool UseHint(bool saveHintInfo = true)
    {
        if (!CanUseHint())
        {
            return false;
        }

        int hintWordIdx = GetNextHintWordIndex();
        for (int i = 0; i < answerInfos[hintWordIdx].Count; ++i)
        {
            if (!answerInfos[hintWordIdx][i].hinted)
            {
                answerInfos[hintWordIdx][i].hinted = true;
                HintAnswerBox(answerBoxes[hintWordIdx][i]);
                break;
            }
        }

        if (!recordInfo.isSolved && saveHintInfo)
        {
            SaveRecordInfo();
        }

        return IsHintConsumed(hintWordIdx);
    }

    /// <summary>
    /// Normal levels save on a win only when isNewLevel is set; Daily and Fetched puzzles save when
    /// IsSolved reports every word revealed.
    /// </summary>
    private void OnWinSaveRecordInfo()
    {
        bool needSave = false;
        if (gameMode == GameMode.Normal && isNewLevel)
        {
            needSave = true;
        }
        else if (gameMode == GameMode.Daily && IsSolved())
        {
            needSave = true;
        }
        else if (gameMode == GameMode.Fetched && IsSolved())
        {
            needSave = true;
        }

        if (needSave)
        {
            SaveRecordInfo();
        }
    }

    /// <summary>
    /// One store key per game mode; Normal and Daily records are keyed by level number, Fetched
    /// ones by the player's fetched puzzle id, and other modes save nothing.
    /// </summary>
    private void SaveRecordInfo()
    {
        if (gameMode == GameMode.Normal)
        {
            AY_Data.SetString("hintrecorder", _level.ToString(), FromatRecordInfo(), true);
        }
        else if (gameMode == GameMode.Daily)
        {
            AY_Data.SetString("dailyrecorder", _level.ToString(), FromatRecordInfo(), true);
        }
        else if (gameMode == GameMode.Fetched)
        {
            AY_Data.SetString("create_puzzle_recorder", GameApp.player.fetchedPuzzleID, FromatRecordInfo(), true);
        }
    }

    /// <summary>
    /// Merges current progress into recordInfo without lowering it: hint counts keep the larger of
    /// stored and current, revealed and solved flags only turn on. The string is q, one hint count
    /// per word, one 0/1 revealed flag per word, the solution-used flag and the solved flag, joined
    /// by underscores; two words with hints 1 and 0 and only the first revealed give q_1_0_1_0_0_0.
    /// </summary>
    private string FromatRecordInfo()
    {
        if (!recordInfo.isSolved)
        {
            recordInfo.isSolved = IsSolved();
        }

        int[] hintedCounts = new int[_levelInfo.words.Length];
        for (int i = 0; i < answerInfos.Count; ++i)
        {
            for (int j = 0; j < answerInfos[i].Count; ++j)
            {
                if (answerInfos[i][j].hinted)
                {
                    hintedCounts[i]++;
                }
            }
            if (recordInfo.hinted[i] < hintedCounts[i])
            {
                recordInfo.hinted[i] = hintedCounts[i];
            }
            if (!recordInfo.revealed[i] && answerInfos[i][0].revealed)
            {
                recordInfo.revealed[i] = true;
            }
        }

        string result = "q";
        for (int i = 0; i < recordInfo.hinted.Length; ++i)
        {
            result = result + "_" + recordInfo.hinted[i];
        }
        for (int i = 0; i < recordInfo.revealed.Length; ++i)
        {
            result = result + "_" + (recordInfo.revealed[i] ? "1" : "0");
        }
        result = result + "_" + (recordInfo.isSolutioned ? 1 : 0);
        result = result + "_" + (recordInfo.isSolved ? 1 : 0);
        return result;
    }

    /// <summary>
    /// Reads the saved string for the current mode, falling back to an all-zero record when nothing
    /// is stored or it does not start with q. A record has 2n + 3 parts for n words, so (parts − 3)
    /// / 2 gives the stored word count; if that differs from the level, or a hint count exceeds its
    /// word length, the record is rebuilt.
    /// </summary>
    private void LoadRecordInfo()
    {
        recordInfo = new RecordInfo();
        string record = null;
        if (gameMode == GameMode.Normal)
        {
            record = AY_Data.GetString("hintrecorder", _level.ToString(), "n");
        }
        else if (gameMode == GameMode.Daily)
        {
            record = AY_Data.GetString("dailyrecorder", _level.ToString(), "n");
        }
        else if (gameMode == GameMode.Fetched)
        {
            record = AY_Data.GetString("create_puzzle_recorder", GameApp.player.fetchedPuzzleID, "n");
        }

        if (record == "n" || record[0] != 'q')
        {
            record = CreateNewRecordInfo();
        }
        recordInfo.valueString = record;

        string[] parts = record.Split('_');
        bool needRebuild = false;
        if ((parts.Length - 3) / 2 != _levelInfo.words.Length)
        {
            needRebuild = true;
        }
        else
        {
            if (ParseHintedInfo(parts))
            {
                recordInfo.isSolved = parts[parts.Length - 1] == "1";
                recordInfo.isSolutioned = parts[parts.Length - 2] == "1";
                ParseRevealedInfo(parts);
            }
            else
            {
                needRebuild = true;
            }
        }

        // Rebuild keeps the two trailing flags, marks every word revealed only when the level was
        // solved, and spreads the sum of the stored hint counts over the current words.
        if (needRebuild)
        {
            recordInfo.isSolved = parts[parts.Length - 1] == "1";
            recordInfo.isSolutioned = parts[parts.Length - 2] == "1";
            recordInfo.revealed = new bool[_levelInfo.words.Length];
            if (recordInfo.isSolved)
            {
                for (int i = 0; i < recordInfo.revealed.Length; ++i)
                {
                    recordInfo.revealed[i] = true;
                }
            }

            int hintedTotal = 0;
            int storedWordCount = (parts.Length - 3) / 2;
            for (int i = 0; i < storedWordCount; ++i)
            {
                hintedTotal += int.Parse(parts[i + 1]);
            }
            RebuildHintedInfo(hintedTotal);
        }
    }

    /// <summary>
    /// Deals hints round-robin, one per word per pass, skipping full words, then saves. For word
    /// lengths 2 and 3 and six hints the passes give [1, 1], [2, 2], then [2, 3] with one hint
    /// left; the loop stops once full words have been met as many times as there are words, so that
    /// hint is dropped.
    /// </summary>
    private void RebuildHintedInfo(int hintedCount)
    {
        recordInfo.hinted = new int[_levelInfo.words.Length];
        int fullCount = 0;
        while (hintedCount > 0 && fullCount < _levelInfo.words.Length)
        {
            for (int i = 0; i < _levelInfo.words.Length; ++i)
            {
                if (hintedCount > 0)
                {
                    if (recordInfo.hinted[i] < _levelInfo.words[i].Length)
                    {
                        recordInfo.hinted[i]++;
                        hintedCount--;
                    }
                    else
                    {
                        fullCount++;
                    }
                }
            }
        }
        SaveRecordInfo();
    }

    /// <summary>
    /// Produces q followed by 2n + 2 zeros for n words, which parses as no hints, nothing revealed
    /// and both flags off; two words give q_0_0_0_0_0_0.
    /// </summary>
    private string CreateNewRecordInfo()
    {
        string record = "q";
        for (int i = 0; i < _levelInfo.words.Length; ++i)
        {
            record += "_0_0";
        }
        record += "_0_0";
        return record;
    }

    /// <summary>
    /// Reads the n hint counts after the leading q; a count larger than its word's length returns
    /// false, which makes LoadRecordInfo rebuild.
    /// </summary>
    private bool ParseHintedInfo(string[] splittedInfo)
    {
        recordInfo.hinted = new int[_levelInfo.words.Length];
        for (int i = 0; i < recordInfo.hinted.Length; ++i)
        {
            if (gameMode == GameMode.Normal || gameMode == GameMode.Daily || gameMode == GameMode.Fetched)
            {
                int hinted = int.Parse(splittedInfo[1 + i]);
                if (hinted > _levelInfo.words[i].Length)
                {
                    return false;
                }
                recordInfo.hinted[i] = hinted;
            }
        }
        return true;
    }

    /// <summary>
    /// Revealed flags follow the n hint counts, starting at part n + 1.
    /// </summary>
    private void ParseRevealedInfo(string[] splittedInfo)
    {
        recordInfo.revealed = new bool[_levelInfo.words.Length];
        for (int i = 0; i < recordInfo.revealed.Length; ++i)
        {
            recordInfo.revealed[i] = splittedInfo[1 + _levelInfo.words.Length + i] == "1";
        }
    }

    /// <summary>
    /// One character of a word: hinted and revealed track play state, inactive marks positions
    /// outside charIndicesInOrig.
    /// </summary>
    private class AnswerInfo
    {
        public string value;
        public bool hinted;
        public bool revealed;
        public bool inactive;
    }

    /// <summary>
    /// In-memory form of the saved progress string; valueString keeps the raw text as loaded.
    /// </summary>
    private class RecordInfo
    {
        public string valueString;
        public int[] hinted;
        public bool[] revealed;
        public bool isSolutioned;
        public bool isSolved;
    }

    private RecordInfo recordInfo;
    private CanvasGroup _canvasGroup;
    /// <summary>
    /// Finds or adds a CanvasGroup on first use and syncs it with the current interactable value,
    /// so the setter below can write through it.
    /// </summary>
    public CanvasGroup canvasGroup
    {
        get
        {
            if (_canvasGroup == null)
            {
                _canvasGroup = gameObject.GetComponent<CanvasGroup>();

                if (_canvasGroup == null)
                {
                    _canvasGroup = gameObject.AddComponent<CanvasGroup>();
                }

                _canvasGroup.interactable = interactable;
                _canvasGroup.blocksRaycasts = interactable;
            }

            return _canvasGroup;
        }
    }

    private bool _interactable = true;
    /// <summary>
    /// Also sets blocksRaycasts, so while false the buttons under this object get no pointer events
    /// at all, hover included.
    /// </summary>
    public virtual bool interactable
    {
        get
        {
            return _interactable;
        }
        set
        {
            _interactable = value;
            canvasGroup.interactable = value;
            canvasGroup.blocksRaycasts = value;
        }
    }
    private bool m_GroupsAllowInteraction = true;
    private readonly List<CanvasGroup> m_CanvasGroupCache = new List<CanvasGroup>();
    /// <summary>
    /// Walks up from this object through its parents; a non-interactable CanvasGroup on the way,
    /// including this object's own, disallows interaction, and a group with ignoreParentGroups ends
    /// the walk. The outcome is cached for IsInteractable.
    /// </summary>
    private void OnCanvasGroupChanged()
    {
        // Figure out if parent groups allow interaction
        // If no interaction is alowed... no need to dig deeper.
        bool groupAllowInteraction = true;
        Transform t = transform;
        while (t != null)
        {
            t.GetComponents(m_CanvasGroupCache);
            bool shouldBreak = false;
            for (var i = 0; i < m_CanvasGroupCache.Count; i++)
            {
                // if the parent group does not allow interaction
                // we need to break
                if (!m_CanvasGroupCache[i].interactable)
                {
                    groupAllowInteraction = false;
                    shouldBreak = true;
                }
                // if this is a 'fresh' group, then break
                // as we should not consider parents
                if (m_CanvasGroupCache[i].ignoreParentGroups)
                    shouldBreak = true;
            }
            if (shouldBreak)
                break;
            t = t.parent;
        }
        if (groupAllowInteraction != m_GroupsAllowInteraction)
        {
            m_GroupsAllowInteraction = groupAllowInteraction;
        }
    }

    /// <summary>
    /// Both the cached group result and the local flag must allow input.
    /// </summary>
    public virtual bool IsInteractable()
    {
        return m_GroupsAllowInteraction && interactable;
    }

    #region 实现轨迹逻辑
    public bool inSolution
    {
        get
        {
            return m_inSolution;
        }
        set
        {
            m_inSolution = value;
        }
    }
    /// <summary>
    /// Debug routine: resets the level, computes a solution from the map and feeds it through the
    /// same press, enter and release handlers a player triggers, 0.3 s per cell and 1.5 s per word.
    /// </summary>
    public IEnumerator TestSolution()
    {
        Reset();
        yield return null;
        yield return new WaitForSeconds(1f);
        List<List<CharVector2>> solution = new List<List<CharVector2>>();
        LevelFactory.GetSimpleLevelSolutionEntrance(ref solution, levelInfo.words, map, levelInfo.mapSize);
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < solution.Count; i++)
        {
            Debug.Log(solution[i].Count);
            for (int j = 0; j < solution[i].Count; j++)
            {
                if (j == 0)
                {
                    OnCharBtnClick(solution[i][j].ToPos());
                }
                else
                {
                    OnCharBtnPointerEnter(solution[i][j].ToPos());
                    
                }
                yield return new WaitForSeconds(0.3f);
            }
            OnFinishSelect(true);
            yield return new WaitForSeconds(1.5f);
        }
    }
    private bool IsCharBtnInParamList(int x, int y, List<CharVector2> paramList)
    {
        if(paramList == null || paramList.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < paramList.Count; i++)
        {
            if (paramList[i].x == x && paramList[i].y == y)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Restarts the level in solution mode; when the entry animation ends, SolutionSimulate starts
    /// a one-pass demo of the first unrevealed word. The record notes the solution use once.
    /// </summary>
    public void UseSolution()
    {
        Reset(SolutionSimulate, true);
        inSolution = true;
        if (!recordInfo.isSolutioned)
        {
            recordInfo.isSolutioned = true;
            SaveRecordInfo();
        }
    }

    private void SolutionSimulate()
    {
        StartSimulatePlay(false);
    }

    public bool IsSolutioned()
    {
        return recordInfo.isSolutioned;
    }

    /// <summary>
    /// Plays one path. Outside solution mode a guide hand fades in on the first cell, then every
    /// 0.5 s moves to and presses the next cell, after which all cells are released and the hand
    /// fades out; in solution mode there is no hand, presses use the solution look and input is
    /// blocked. It then loops after 1 s while the guide plays and looping is on, or else pauses and
    /// marks the solution cells.
    /// </summary>
    IEnumerator PlayGestureAnim(List<CharVector2> charList, bool loop = true)
    {
        if (inSolution)
        {
            interactable = false;
        }

        CharButton charBtn = FindCharBtn(charList[0].x, charList[0].y);

        if (!inSolution)
        {
            guideHand.gameObject.SetActive(true);
            guideHand.transform.localPosition = charBtn.transform.localPosition;
            guideHand.transform.localScale = new Vector3(2f, 2f, 1f);
            guideHand.GetComponent<CanvasGroup>().alpha = 0f;
            AY_Tween.ScaleTo(guideHand.gameObject, AY_Tween.Hash("x", 1
                                                , "y", 1
                                                , "time", 0.5f
                                                , "easetype", AY_Tween.EaseType.easeInCubic));
            AY_Tween.UGUIFadeTo(guideHand.gameObject, AY_Tween.Hash("alpha", 1
                                            , "time", 0.5f
                                            , "easetype", AY_Tween.EaseType.easeInCubic));
        }

        yield return new WaitForSeconds(0.5f);
        if (!inSolution)
        {
            charBtn.OnEffectivePress();
        }
        else
        {
            charBtn.OnEffectivePress(true);
        }

        for (int i = 1; i < charList.Count; i++)
        {
            charBtn = FindCharBtn(charList[i].x, charList[i].y);
            Vector3 newPos = charBtn.transform.localPosition;
            if (!inSolution)
            {
                AY_Tween.MoveTo(guideHand.gameObject, AY_Tween.Hash("position", newPos
                                                 , "time", 0.5f
                                                 , "islocal", true
                                                 , "easetype", AY_Tween.EaseType.easeInCubic));
            }
            yield return new WaitForSeconds(0.5f);
            if (!inSolution)
            {
                charBtn.OnEffectivePress();
            }
            else
            {
                charBtn.OnEffectivePress(true);
            }
        }

        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < charList.Count; i++)
        {
            charBtn = FindCharBtn(charList[i].x, charList[i].y);
            if (!inSolution)
            {
                charBtn.OnCancelPress(false, true, false);
            }
            else
            {
                charBtn.OnCancelPress(false, false, true);
            }
        }

        if (!inSolution)
        {
            AY_Tween.ScaleTo(guideHand.gameObject, AY_Tween.Hash("x", 2
                                                , "y", 2
                                                , "time", 0.3f
                                                , "easetype", AY_Tween.EaseType.easeInCubic));
            AY_Tween.UGUIFadeTo(guideHand.gameObject, AY_Tween.Hash("alpha", 0
                                        , "time", 0.3f));
        }

        yield return new WaitForSeconds(0.5f);
        if (!inSolution)
        {
            guideHand.gameObject.SetActive(false);
        }

        if (simulatePlaying && loop)
        {
            yield return new WaitForSeconds(1f);
            // The new pass is stored in simulateCoroutine, so PauseSimulatePlay stops the latest
            // one.
            simulateCoroutine = StartCoroutine(PlayGestureAnim(charList, true));
        }
        else
        {
            PauseSimulatePlay();
            SetSolutionCharBtns();
        }

    }

    /// <summary>
    /// Re-enables input and marks the cells of the current tutorial path with the solution colour.
    /// </summary>
    private void SetSolutionCharBtns()
    {
        interactable = true;

        List<CharVector2> solutionOne = tutorialSln[m_solutionIndex];
        for (int i = 0; i < solutionOne.Count; i++)
        {
            CharButton charBtn = FindCharBtn(solutionOne[i].x, solutionOne[i].y);
            charBtn.SetSoltionColor();
        }
    }

    /// <summary>
    /// Does nothing when no pass runs. Otherwise it stops the pass, releases every button, removes
    /// the hand's tween components and hides it; clearing simulateCoroutine lets ResumeSimulatePlay
    /// start again.
    /// </summary>
    private void PauseSimulatePlay()
    {
        if(simulateCoroutine != null)
        {
            StopCoroutine(simulateCoroutine);
            for (int i = 0; i < allCharButtons.Length; i++)
            {
                allCharButtons[i].OnCancelPress(true, true, false);
            }

            if(!inSolution)
            {
                var tweenList = guideHand.GetComponents<AY_Tween>();
                var tweenListM = new List<AY_Tween>(tweenList);
                while (tweenListM.Count > 0)
                {
                    tweenListM[0].enabled = false;
                    Destroy(tweenListM[0]);
                    tweenListM.RemoveAt(0);
                }
                guideHand.gameObject.SetActive(false);
            }
            

            simulateCoroutine = null;
        }
    }

    /// <summary>
    /// Restarts the guide on the first unrevealed word after a swipe, looping outside solution mode
    /// and playing once inside it.
    /// </summary>
    private void ResumeSimulatePlay()
    {
        if(simulateCoroutine == null && simulatePlaying && !IsSolved())
        {
            List<int> indexs = new List<int>();
            GetUnrevealedAnswerIndices(ref indexs);
            m_solutionIndex = indexs[0]; // the guided word is the one SetSolutionCharBtns and the cancels read
            simulateCoroutine = StartCoroutine(PlayGestureAnim(tutorialSln[m_solutionIndex], !inSolution));
        }
    }

    /// <summary>
    /// Computes one path per word from the current map and, outside solution mode, creates a guide
    /// hand in the animation layer with a transparent CanvasGroup; then it guides the first
    /// unrevealed word, if any remains.
    /// </summary>
    public void StartSimulatePlay(bool loop = true)
    {
        m_solutionIndex = 0;
        tutorialSln = new List<List<CharVector2>>();
        LevelFactory.GetSimpleLevelSolutionEntrance(ref tutorialSln, levelInfo.words, map, levelInfo.mapSize);

        if (!m_inSolution)
        {
            GameObject go = Instantiate(m_GuideHandPrefab);
            go.name = "GuideHand";
            guideHand = go.GetComponent<RectTransform>();
            guideHand.SetParent(m_AnimLayer.transform);
            guideHand.localScale = Vector3.one;
            go.AddComponent<CanvasGroup>().alpha = 0f;
        }
        simulatePlaying = true;
        if (!IsSolved())
        {
            List<int> indexs = new List<int>();
            GetUnrevealedAnswerIndices(ref indexs);
            m_solutionIndex = indexs[0]; // the guided word is the one SetSolutionCharBtns and the cancels read
            simulateCoroutine = StartCoroutine(PlayGestureAnim(tutorialSln[m_solutionIndex], loop));
        }
    }

    /// <summary>
    /// Ends guiding completely: pauses, destroys the hand and clears both the solution flag and
    /// simulatePlaying.
    /// </summary>
    public void StopSimulatePlay()
    {
        PauseSimulatePlay();
        m_inSolution = false;
        if (guideHand != null)
        {
            DestroyObject(guideHand.gameObject);
        }
        simulatePlaying = false;
    }
    #endregion

    /// <summary>
    /// Odd columns sit half a cell higher than even ones in SetCBPosition, so only two of the four
    /// diagonal cells touch: in an odd column those at row + 1, in an even column those at row − 1.
    /// From current cell (2, 3), cells (1, 2) and (1, 4) are refused while (3, 2) and (3, 4) pass.
    /// </summary>
    private bool FilterTwoDirections(int row, int col)
    {
        if ((currPressedButtonPos.y + 1) % 2 == 0)
        {
            return !IsLeftDownOrRightDown(row, col);
        }
        else
        {
            return !IsLeftUpOrRightUp(row, col);
        }
    }

    private bool IsLeftUpOrRightUp(int row, int col)
    {
        return (row - currPressedButtonPos.x == 1) && (Mathf.Abs(col - currPressedButtonPos.y) == 1);
    }

    private bool IsLeftDownOrRightDown(int row, int col)
    {
        return (row - currPressedButtonPos.x == -1) && (Mathf.Abs(col - currPressedButtonPos.y) == 1);
    }

    /// <summary>
    /// Grid extent: n columns overlapping by a quarter width plus n − 1 gaps across, and n + 0.5
    /// cell heights, the half coming from the raised odd columns, plus n − 0.5 gaps down.
    /// </summary>
    private Vector2 GetCharBoxSize(int mapSize, Vector2 charSize, Vector2 charSpace, int placeholderCount)
    {

        Vector2 size = Vector2.zero;
        size.x = (0.75f * mapSize + 0.25f) * charSize.x + (mapSize - 1) * charSpace.x;
        size.y = (mapSize + 0.5f) * charSize.y + (mapSize - 0.5f) * charSpace.y;

        return size;

    }

    /// <summary>
    /// Places a button relative to the container centre: column c sits at 0.75 × c cell widths plus
    /// c gaps, row r at r cell heights plus r gaps, odd columns raised by half a cell and half a
    /// gap, and the whole box is centred. With cell width w, cell (0, 0) lands at x = 0.5w − box
    /// width / 2. It also stores the cell size in myCharSize.
    /// </summary>
    private void SetCBPosition(GameObject cbObject, int row, int col,
                                                                                int placeholderCount = 0)
    {
        Vector3 pos = Vector3.zero;

        LevelInfo.SizeInfo sizeInfo = _levelInfo.mapSizeInfo;
        int max = Mathf.Max(sizeInfo.x, sizeInfo.y);
        Vector2 CBContainerSize = m_CharContainer.GetComponent<RectTransform>().sizeDelta;
        Vector2 charSize = GetCharCellSize(CBContainerSize, sizeInfo, placeholderCount);
        // Horizontal gap is width / m_kCharSpace; the vertical gap is that times 2 / √3.
        Vector2 charSpace = new Vector2(charSize.x / m_kCharSpace, charSize.x / m_kCharSpace * 2 / Mathf.Sqrt(3));
        myCharSize = charSize;
        Vector2 charBoxSize = GetCharBoxSize(max, charSize, charSpace, placeholderCount);
        Vector2 offset = GetLayoutOffset(placeholderCount, charSize, charBoxSize);
        
        if (col % 2 == 0)
        {
            pos = new Vector3(
                    (0.5f + 0.75f * col) * charSize.x - charBoxSize.x * 0.5f + charSpace.x * col,
                    (0.5f + row) * charSize.y - charBoxSize.y * 0.5f + charSpace.y * row);
        }
        else
        {
            pos = new Vector3(
                    (0.5f + 0.75f * col) * charSize.x - charBoxSize.x * 0.5f + charSpace.x * col,
                    (1 + row) * charSize.y - charBoxSize.y * 0.5f + charSpace.y * (row + 0.5f));
        }

        cbObject.transform.localPosition = pos + (Vector3)offset;
        cbObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        cbObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);

    }

    /// <summary>
    /// Compares grid width and height in units of cell width, a cell being √3 / 2 as tall as wide,
    /// and lets the larger decide the size; the container's aspect does not enter. A 5 × 5 grid
    /// without placeholders is 4 wide and 5.5 × 0.866 ≈ 4.76 high, so height decides.
    /// </summary>
    private Vector2 GetCharCellSize(Vector2 CBContainerSize,
                                                                LevelInfo.SizeInfo mapSizeInfo, int placeholderCount)
    {
        float preWidth = 0f;
        float preHeight = 0f;

        preWidth = mapSizeInfo.y * 0.75f + 0.25f;
        if (placeholderCount == 0 || placeholderCount >= mapSizeInfo.x)
        {
            preHeight = (mapSizeInfo.x + 0.5f) * Mathf.Sqrt(3) * 0.5f;
        }
        else if (placeholderCount < mapSizeInfo.x)
        {
            preHeight = mapSizeInfo.x * Mathf.Sqrt(3) * 0.5f;
        }

        if (preWidth >= preHeight)
        {
            return CalCharCellSize(CBContainerSize, mapSizeInfo, CalCellSizeMode.Width, placeholderCount);
        }
        else
        {
            return CalCharCellSize(CBContainerSize, mapSizeInfo, CalCellSizeMode.Height, placeholderCount);
        }
    }

    /// <summary>
    /// Divides the container by the grid extent measured in cells, gaps included. By height, 850
    /// units for 5 rows with m_kCharSpace 30 give 850 / (5.5 + 4.5 / 30) ≈ 150.4 tall and 150.4 × 2
    /// / √3 ≈ 173.7 wide.
    /// </summary>
    private Vector2 CalCharCellSize(Vector2 CBContainerSize, LevelInfo.SizeInfo mapSizeInfo,
                                                                CalCellSizeMode mode, int placeholderCount)
    {
        Vector2 charSize = Vector2.zero;

        if (mode == CalCellSizeMode.Width)
        {
            charSize.x = CBContainerSize.x / (mapSizeInfo.y * 0.75f
            + (mapSizeInfo.y - 1) / m_kCharSpace + 0.25f);
            charSize.y = charSize.x * 0.5f * Mathf.Sqrt(3);
        }
        else if (mode == CalCellSizeMode.Height)
        {
            if (placeholderCount == 0 || mapSizeInfo.x != mapSizeInfo.y)
            {
                charSize.y = CBContainerSize.y / (mapSizeInfo.x
                    + 0.5f + (mapSizeInfo.x - 0.5f) / m_kCharSpace);
                charSize.x = charSize.y * 2 / Mathf.Sqrt(3);
            }
            else
            {
                // With placeholders on a square grid the extra half row and half gap are dropped
                // from the height.
                charSize.y = CBContainerSize.y / (mapSizeInfo.x
                    + (mapSizeInfo.x - 1) / m_kCharSpace);
                charSize.x = charSize.y * 2 / Mathf.Sqrt(3);
            }


        }

        return charSize;
    }

    /// <summary>
    /// Shifts the whole grid vertically by a fraction of cell height chosen by placeholder count:
    /// none for 0, a quarter up for 1, a quarter down for 2 and half down for any other count.
    /// </summary>
    private Vector2 GetLayoutOffset(int placeholderCount, Vector2 charSize,
                                                            Vector2 charBoxSize)
    {
        if (placeholderCount == 0)
        {
            return Vector2.zero;
        }
        else if (placeholderCount == 2)
        {
            return new Vector2(0, -charSize.y * 0.25f);
        }
        else if (placeholderCount == 1)
        {
            return new Vector2(0, charSize.y * 0.25f);
        }
        else
        {
            return new Vector2(0, -charSize.y * 0.5f);
        }
    }

    private enum CalCellSizeMode
    {
        Height,
        Width
    }

    /// <summary>
    /// Same placement formula as SetCBPosition, but cell size and gaps come from the named layout
    /// entry and the box size is fixed.
    /// </summary>
    private void SetCBPositionOld(GameObject cbObject, int row, int col,
                                            int placeholderCount = 0)
    {
        Vector3 pos = Vector3.zero;

        LevelInfo.SizeInfo sizeInfo = _levelInfo.mapSizeInfo;

        int max = Mathf.Max(sizeInfo.x, sizeInfo.y);

        Vector2 CBContainerSize = m_CharContainer.GetComponent<RectTransform>().sizeDelta;

        #region WithLayoutParam
        LayoutParam param = FindLayoutParam(sizeInfo);
        Vector2 charSize = param.charSize;
        Vector2 charSpace = param.charSpace;
        #endregion
        Vector2 charBoxSize = new Vector2(963f, 1021f);

        Vector2 offset = GetLayoutOffset(placeholderCount, charSize, charBoxSize);
        if (col % 2 == 0)
        {
            pos = new Vector3(
                    (0.5f + 0.75f * col) * charSize.x - charBoxSize.x * 0.5f + charSpace.x * col,
                    (0.5f + row) * charSize.y - charBoxSize.y * 0.5f + charSpace.y * row);
        }
        else
        {
            pos = new Vector3(
                    (0.5f + 0.75f * col) * charSize.x - charBoxSize.x * 0.5f + charSpace.x * col,
                    (1 + row) * charSize.y - charBoxSize.y * 0.5f + charSpace.y * (row + 0.5f));
        }

        cbObject.transform.localPosition = pos + (Vector3)offset;
        cbObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        cbObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
    }

    /// <summary>
    /// Looks an entry up by its x-y-length name; when none matches it logs an error and returns
    /// null.
    /// </summary>
    private LayoutParam FindLayoutParam(LevelInfo.SizeInfo mapSizeInfo)
    {
        string name = mapSizeInfo.x + "-" + mapSizeInfo.y + "-" + mapSizeInfo.length;
        LayoutParam result = Array.Find(m_LayoutParams,
                                                            p => p.name == name);

        if (result == null)
        {// 实际情况应不存在
            Debug.LogError(name + " mapSizeInfo not Find");
        }

        return result;
    }

    private void Awake()
    {
        instance = this;
    }
}

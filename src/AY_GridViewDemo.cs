/*
 * Builds a demo control panel around a grid view. Awake finds child controls by fixed paths,
 * initializes the grid, fills it with 100 captioned items and then subscribes to grid events. All
 * three buttons route through one handler keyed by an action string, which inserts at an index,
 * scrolls to an index or removes the selected item. The toggle switches multiple selection on the
 * grid.
 */
using UnityEngine;
using UnityEngine.UI;

using SYVORIX;

public class AY_GridViewDemo : MonoBehaviour {

    private AY_GridView gridView;
    private InputField insertInput;
    private InputField scrollInput;
    private Button insertBtn;
    private Button scrollBtn;
    private Button removeBtn;
    private Toggle multiSelectionToggle;
    void Awake(){
        insertInput = transform.Find("CtrlPanel/InsertGroup/InputField").GetComponent<InputField>();
        insertBtn = transform.Find("CtrlPanel/InsertGroup/Button").GetComponent<Button>();
        removeBtn = transform.Find("CtrlPanel/RemoveBtn").GetComponent<Button>();
        scrollInput = transform.Find("CtrlPanel/ScrollGroup/InputField").GetComponent<InputField>();
        scrollBtn = transform.Find("CtrlPanel/ScrollGroup/Button").GetComponent<Button>();
        multiSelectionToggle = transform.Find("CtrlPanel/MultiSelectionToggle").GetComponent<Toggle>();

        // Remove starts disabled and is enabled only when the grid reports a selected index of
        // zero or more.
        removeBtn.interactable = false;
        insertInput.text = "0";
        scrollInput.text = "0";

        insertBtn.onClick.AddListener(() => { OnCtrlBtnClick("insert"); });
        scrollBtn.onClick.AddListener(() => { OnCtrlBtnClick("scroll"); });
        removeBtn.onClick.AddListener(() => { OnCtrlBtnClick("remove"); });

        multiSelectionToggle.onValueChanged.AddListener(OnMultiSelectionChanged);

        gridView = transform.Find("GridView").GetComponent<AY_GridView>();
        gridView.Init();
        // Items 0 to 19 pass true as the fourth argument and the rest pass false. For example,
        // "Caption_5" gets true and "Caption_20" gets false.
        for (int i = 0; i < 100; i++) {
            if (i < 20) {
                gridView.AddItem("Caption_" + i, null, null, true, null);
            }else{
                gridView.AddItem("Caption_" + i, null, null, false, null);
            }
        }

        gridView.onItemPointerClick.AddListener(OnItemClick);
        gridView.onSelectChanged.AddListener(OnSelectChanged);
    }

    void OnItemClick(AY_GridView.GridItem item)
    {
        Debug.Log("Item Click:"+item);
    }

    void OnSelectChanged(int selectedIndex)
    {
        removeBtn.interactable = selectedIndex >= 0;
    }

    void OnCtrlBtnClick(string act)
    {
        int index;
        if (act == "insert")
        {
            // int.Parse throws on empty, non-numeric or out-of-range text, and the catch falls
            // back to 0, so "abc" inserts at index 0. Negative text such as "-3" parses and is
            // passed on unchanged.
            try {
                index = int.Parse(insertInput.text);
            } catch (System.Exception) {
                index = 0;
            }
            gridView.AddItem(index, "New Item", null, null, true, null);
        }
        else if (act == "scroll")
        {
            try
            {
                index = int.Parse(scrollInput.text);
            }
            catch (System.Exception)
            {
                index = 0;
            }

            gridView.ScrollTo(index);
        }
        else if (act == "remove")
        {
            // An index of -1 means nothing is selected, so a click with no selection does nothing.
            if (gridView.selectedIndex != -1) {
                gridView.RemoveItem(gridView.selectedIndex);
            }
        }
    }

    void OnMultiSelectionChanged(bool value)
    {
        gridView.allowMultipleSelection = value;
    }
}

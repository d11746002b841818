/*
 * Passes whatever is typed into the text field to AY_Backdoor.DealCommand when the DealCmd button
 * is pressed.
 */
using UnityEngine;
using RalbeVex.Public;

public class AY_GUI_Test : MonoBehaviour
{
    private string backCmd = string.Empty;
    void OnGUI()
    {
        GUILayout.BeginVertical();
        GUILayout.Space(30);
        this.backCmd = GUILayout.TextField(backCmd, GUILayout.Height(Screen.height / 20));
        if(GUILayout.Button("DealCmd"))
        {
            AY_Backdoor.DealCommand(backCmd);
        }
        GUILayout.EndVertical();
    }
}

/*
 * Controls an inspector-style panel: a toggle shows or hides the whole container, and a dropdown
 * picks which one of several child panels is visible. Init must be called with the face before
 * use, because the child canvases reach the actor managers through managerFace.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActorCloneUIManager : MonoBehaviour
{
    public bool isShowManager;
    public Toggle managerToggle;
    public GameObject contain;
    public Dropdown dropdown;
    public GameObject[] managerGameObjectList;

    public ActorCloneManagerFace managerFace;

    public void Init(ActorCloneManagerFace face)
    {
        managerFace = face;

        managerToggle.onValueChanged.AddListener(OnShowManagerToggleValueChange);
        dropdown.onValueChanged.AddListener(OnDropdownValueChange);

        InitUICanvas();

        // AddListener does not fire for the current values, so the handlers are called directly to
        // start with the first panel selected and the container hidden.
        OnDropdownValueChange(0);
        OnShowManagerToggleValueChange(false);
    }

    private void InitUICanvas()
    {
        for (var i = 0; i < managerGameObjectList.Length; i++)
        {
            if (managerGameObjectList[i] != null)
            {
                AbstractActorCanvas e = managerGameObjectList[i].GetComponent<AbstractActorCanvas>();
                if (e != null)
                {
                    e.Init(this);
                }
            }
        }
    }

    private void OnShowManagerToggleValueChange(bool val)
    {
        isShowManager = val;
        contain.SetActive(val);
    }

    private void OnDropdownValueChange(int val)
    {
        for (int i = 0; i < managerGameObjectList.Length; i++)
        {
            // Only the entry whose index equals the dropdown value is activated; for example, val
            // 1 shows entry 1 and hides the rest. Null entries are skipped, and a value past the
            // end hides every entry.
            var active = i == val;
            if (managerGameObjectList[i] != null)
            {
                managerGameObjectList[i].SetActive(active);
            }
        }
    }
}

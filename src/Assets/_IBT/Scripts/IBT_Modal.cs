using UnityEngine;
using UnityEngine.UI;

// Modal message box of the portal (IBT_Engine.NotificationModal)
public class IBT_Modal : MonoBehaviour
{
    public static IBT_Modal _instance;

    public GameObject modalView;
    public Text titleText;
    public Text descText;

    private void Awake()
    {
        // The last instance to wake becomes _instance. The view starts hidden, so it only appears
        // through SetModal.
        _instance = this;

        if (modalView != null)
            modalView.SetActive(false);
    }

    public void SetModal(string title, string desc)
    {
        titleText.text = title;
        descText.text = desc;
        modalView.SetActive(true);
    }

    public void BTN_CloseModal()
    {
        modalView.SetActive(false);
    }
}

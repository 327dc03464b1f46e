/*
 * A rename dialog. Each opening shows the current player name as the placeholder, clears the field
 * and grows the dialog in with a scale tween. OK stores the typed text in Utils.CurPlayerInfo.name
 * only if an edit was finished and the text is not empty. isEdit links the field's end-edit event
 * to the OK handler and is reset on every opening.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChangeNamePanel : BasePanel
{
    private CanvasGroup mCanvasGroup;
    private GameObject rootObj;
    private Button closeBtn;
    private Button okBtn;
    private InputField nameInputField;

    bool isEdit = false;

    private void Awake()
    {
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        rootObj = transform.Find("root").gameObject;
        closeBtn = rootObj.transform.Find("closeBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(OnCloseClick);
        okBtn = rootObj.transform.Find("okBtn").GetComponent<Button>();
        okBtn.onClick.AddListener(OnOkBtnClick);
        nameInputField = rootObj.transform.Find("NameInputField").GetComponent<InputField>();
        nameInputField.onEndEdit.AddListener(OnInputEnd);
    }

    private void OnInputEnd(string str)
    {
        isEdit = true;
    }

    void init()
    {
        isEdit = false;
        nameInputField.placeholder.GetComponent<Text>().text = Utils.CurPlayerInfo.name;
        nameInputField.text = string.Empty;
    }

    public override void OnEnter()
    {
        mCanvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);
        init();

        // Starts from zero scale so the 0.2 s tween grows the dialog to full size.
        rootObj.transform.localScale = Vector3.zero;
        rootObj.transform.DOScale(Vector3.one, 0.2f);
    }

    public override void OnExit()
    {
        mCanvasGroup.blocksRaycasts = false;
        gameObject.SetActive(false);
    }

    public override void OnPause()
    {
        mCanvasGroup.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        mCanvasGroup.blocksRaycasts = true;
    }

    void OnOkBtnClick()
    {
        // Both buttons close the dialog; OK adds the name update after popping.
        OnCloseClick();
        if (isEdit && !string.IsNullOrEmpty(nameInputField.text))
        {
            Utils.CurPlayerInfo.name = nameInputField.text;
        }
    }

    void OnCloseClick()
    {
        UIManager.Instance.PopPanel();
    }
}

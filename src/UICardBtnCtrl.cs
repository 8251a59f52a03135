/*
 * Shows one card as a clickable UI button. It holds the card data, draws the face or the back by
 * recoloring the image and its two texts, and stores the last card whose CurrentClick ran in a
 * static field.
 */
using Poker;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UICardBtnCtrl : MonoBehaviour
{
    [SerializeField] Image _image;
    [SerializeField] Button _button;
    [SerializeField] Text[] _text;
    /// <summary>
    /// Color.red * 0.8 also scales alpha, so the back is (0.8, 0, 0, 0.8) and slightly see-through.
    /// </summary>
    UnityEngine.Color backColor = UnityEngine.Color.red * 0.8f,
        clearColor = UnityEngine.Color.clear;

    [SerializeField]
    public Card data { get; private set; }
    bool isFold = true;

    public UICardBtnCtrl SetCardData(Card data)
    {
        this.data = data;
        return this;
    }

    private void Start()
    {
        if (isFold) Fold();
    }

    public static UICardBtnCtrl currentClick;

    public void CurrentClick()
    {
        currentClick = this;
    }

    public void SetOnClickEvent(UnityAction action)
    {
        // Listeners add up, so a pooled button keeps earlier ones until RemoveOnClickEvents runs.
        _button.onClick.AddListener(action);
    }

    public void RemoveOnClickEvents()
    {
        _button.onClick.RemoveAllListeners();
    }

    public string StraightInfo()
    {
        string info = "";
        // Each entry of the card's info goes on its own line.
        foreach (var item in data.info)
        {
            info += item + "\n";
        }
        return info;
    }

    /// <summary>
    /// 顯示牌
    /// </summary>
    public void ShowUp(bool B)
    {
        _image.color = B ? PokerTools.ToUnityColor(Poker.Color.None) : backColor;
        // A face-up card uses its suit color; a face-down card also has its texts cleared.
        _text[0].color = B ? PokerTools.ToUnityColor(data.color) : clearColor;
        _text[1].color = B ? PokerTools.ToUnityColor(data.color) : clearColor;
        _text[0].text = B ? StraightInfo() : string.Empty;
        _text[1].text = B ? StraightInfo() : string.Empty;
    }

    public void CanTouch(bool B)
    {
        _button.interactable = B;
    }

    /// <summary>
    /// 掀牌
    /// </summary>
    [ContextMenu("掀牌")]
    public void ShowUp()
    {
        _image.color = PokerTools.ToUnityColor(Poker.Color.None);
        _text[0].color = PokerTools.ToUnityColor(data.color);
        _text[1].color = PokerTools.ToUnityColor(data.color);
        _text[0].text = StraightInfo();
        _text[1].text = StraightInfo();
    }

    /// <summary>
    /// 蓋牌
    /// </summary>
    [ContextMenu("蓋牌")]
    public void Fold()
    {
        // Only the colors change; any text already set stays but is invisible.
        _image.color = backColor;
        _text[0].color = clearColor;
        _text[1].color = clearColor;
    }
}

/*
 * Shows the current nation's flag, funds, income and building counts on the nation info panel.
 * SetNationController must be called first: before that, the per-frame check does nothing and
 * UpdateBuildingInfo has no nation to read. Each frame the panel compares funds and income with
 * the last values shown and rewrites the fund text only when one of them has changed. It also
 * keeps the panel raised above the ad banner.
 */
using UnityEngine;
using UnityEngine.UI;

public class NationInfoUIController : XMonoObject
{
    /// <summary>
    /// Set in OnAwake; NationController reaches the panel through it.
    /// </summary>
    public static NationInfoUIController Current;

    private NationController currentNationController;
    /// <summary>
    /// Last funds and income written to the text; OnUpdate compares against them to detect a
    /// change.
    /// </summary>
    private int oldFund;
    private int oldIncome;

    private bool admobSizeApplied;

    RectTransform rectTransform;
    RectTransform parentRectTransform;

    protected override void OnAwake()
    {
        base.OnAwake();

        Current = this;

        oldFund = 0;
        currentNationController = null;

        rectTransform = GetComponent<RectTransform>();
        parentRectTransform = transform.parent.GetComponent<RectTransform>();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (currentNationController != null)
        {
            if (oldFund != currentNationController.funds || oldIncome != currentNationController.IncomePerTurn())
            {
                UpdateFund();
            }
        }

        // Lifts the panel to 1.2 times the banner height reported for the parent rect. This is
        // recomputed every frame, so the panel follows any change in the banner.
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, XSingleton<XAdmobBanner>.Instance.BannerSizeHeight(parentRectTransform) * 1.2f);
    }

    public void SetNationController(NationController nationController)
    {
        this.currentNationController = nationController;
        gameObject.transform.FindChild("FlagLayer").FindChild("Flag").GetComponent<Image>().sprite = nationController.nationAttribute.flag;
        UpdateFund();
        UpdateBuildingInfo();
    }

    public void UpdateBuildingInfo()
    {
        gameObject.transform.FindChild("CityLayer").FindChild("Count").GetComponent<Text>().text = currentNationController.GetBuildings(TileResourceManager.TileType.TileBuildingCity).Count.ToString();
        gameObject.transform.FindChild("FactoryLayer").FindChild("Count").GetComponent<Text>().text = currentNationController.GetBuildings(TileResourceManager.TileType.TileBuildingFactory).Count.ToString();
        gameObject.transform.FindChild("AirportLayer").FindChild("Count").GetComponent<Text>().text = currentNationController.GetBuildings(TileResourceManager.TileType.TileBuildingAirport).Count.ToString();
    }

    private void UpdateFund()
    {
        oldFund = currentNationController.funds;
        oldIncome = currentNationController.IncomePerTurn();
        // Shown as the funds followed by the income, e.g. 1500(+260).
        gameObject.transform.FindChild("FundLayer").FindChild("Fund").GetComponent<Text>().text = oldFund.ToString() + "(+" + oldIncome + ")";
    }
}

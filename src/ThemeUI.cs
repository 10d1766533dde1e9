using Welrinor;

/// <summary>
/// The theme picker: a panel of tabs (characters, birds, dragons, animals). Choosing a tab redraws
/// every tab button and shows only the items of that tab.
/// </summary>
public class ThemeUI : WelrinorSingletonSafe<ThemeUI>
{
    public enum TabType
    {
        NONE,
        CHARACTER,
        BABY_BIRD,
        DRAGON,
        ANIMALS,
    }

    public PlaneTweener myTweener;
    public TabType selectedTab = TabType.CHARACTER;

    public void Show()
    {
        gameObject.SetActive(true);
        myTweener.Show();
        TabClicked(selectedTab);
    }

    public void TabClicked(TabType tab)
    {
        selectedTab = tab;
        foreach (var tabButton in GetComponentsInChildren<TabButton>(true))
            tabButton.TabValueChanged(tab);
        foreach (var item in GetComponentsInChildren<TabVisibilityItem>(true))
            item.TabValueChanged(tab);
    }
}

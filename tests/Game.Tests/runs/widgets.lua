
-- A run's own widgets script (appended to a copy of Main.lua in the writable folder's Lua/): once the Login
-- scene is in, it opens the widgets window (ui/widgets.ab), binds it to its table, and sets each of its
-- children once through VELNOZOWidgetBase's SetChild*/GetChild* calls (children by index, as the listing has them).
WidgetsTry = {}

function WidgetsTry:Start()
    local w = WidgetsTry.window
    w:SetChildSlotItem(0, "icon_sword", 3)
    w:SetChildSlotItemWithCount(0, "icon_sword", "x5")
    print("widgets: slot panel found " .. tostring(w:GetChildSlotItemPannel(1) ~= nil))
    w:SetChildStarLabelWithTemp(2, 3, 2)
    w:SetChildStarSlot(3, "icon_shield", 2, 3, 1)
    w:SetChildCSImageIcon(4, "icon_axe")
    w:SetChildCSImageIcon(4, "icon_potion")
    w:SetChildImageExGray(5, true)
    w:SetChildTextGray(6, true)
    w:SetChildRawImageExModel(7, 1, 1.5, 0, 0)
    w:RawImageUseSkill(7, 1001)
    w:SetChildAnimationID(8, 1)
    w:SetChildSlider(9, 30, 100, 0)
    print("widgets: slider at " .. w:GetChildSliderCurValue(9))
    w:SetChildToggleButton(10, true)
    print("widgets: toggle on " .. tostring(w:GetChildToggleButton(10)))
    w:SetChildSetRadio(11, 1)
    w:SetChildSimpleListAndWinlua(12, 2, w)
    w:SetChildProgress(13, 60, 100)
    w:SetPointLineMap(14, { { 0, 0 }, { 100, 0 }, { 100, 80 } }, 2)
    w:GetCommonComponent(15, "BagScrollView"):CreateGridsWithSize(1, 2)
    w:SetChildBagScrollView_InitSlotArray(15, { { [1002] = "icon_sword", [1004] = 3, [1006] = "sword" }, { [1002] = "icon_shield", [1007] = 5 } })
    local ok, err = pcall(w.SetChildSlider, w, 42, 1, 2, 0)
    print("widgets: child 42 set: " .. tostring(ok) .. " (" .. tostring(err) .. ")")
    print("widgets: all set")
end

function WidgetsTry:OnSimpleRefresh(item, index)
    print("widgets: list item " .. index)
end

function WidgetsTry.OnWindowLoaded(name, go, abname)
    local window = Lua.UIManager.CreateWindow(go, 3, abname)
    WidgetsTry.window = window
    Lua.LuaCustomExport.BindWindow(window, WidgetsTry)
    window:SetupMonoEvent(true, false, false, false)
end

function WidgetsTry.Open()
    if WidgetsTry.opened then
        return
    end
    WidgetsTry.opened = true
    Lua.UIManager.sOnVELNOZOWindowLuaLoaded = WidgetsTry.OnWindowLoaded
    Lua.UIManager.LoadWindow("Widgets", "ui/widgets.ab", "widgets")
end

local MainBeforeWidgets = Main
function Main()
    MainBeforeWidgets()
    GameCore.MsgDispatcher.AddEventListener(GameCore.GlobalEventType.OnLevelChanged, WidgetsTry.Open)
end

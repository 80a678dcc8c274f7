
-- A run's own UI script (appended to a copy of Main.lua in the writable folder's Lua/): once the Login
-- scene is in, it opens the main window, binds it to its Lua table, and shows tips.
UiTry = {}

function UiTry:Start()
    print("ui: window started")
    Framework.PlayerInput.Instance:FindAndBindJoyStick("Joystick")
    Framework.GameInterface.SendSystemNotify("system tip")
    Framework.GameInterface.SendPlayerNotify("player tip")
end

function UiTry.OnWindowLoaded(name, go, abname)
    if go == nil then
        print("ui: no window " .. name)
        return
    end
    local window = Lua.UIManager.CreateWindow(go, 3, abname)
    UiTry.window = window
    Lua.LuaCustomExport.BindWindow(window, UiTry)
    window:SetupMonoEvent(true, false, false, false)
    print("ui: window " .. name .. " created and bound")
end

function UiTry.Open()
    if UiTry.opened then
        return
    end
    UiTry.opened = true
    Lua.UIManager.sOnVELNOZOWindowLuaLoaded = UiTry.OnWindowLoaded
    Lua.UIManager.LoadWindow("Shop", "ui/shop.ab", "shop")
    Lua.UIManager.LoadWindow("MainUI", "ui/mainui.ab", "mainui")
end

local MainBeforeUi = Main
function Main()
    MainBeforeUi()
    GameCore.MsgDispatcher.AddEventListener(GameCore.GlobalEventType.OnLevelChanged, UiTry.Open)
end

-- The game's main script: LuaManager runs it first, then calls Main().

-- Called by GameModeManager by index (GameState.LuaAppEvent) and by ScriptEventInterface by name.
LuaApplication = {}

function LuaApplication:onQuitApplication()
    print("LuaApplication.onQuitApplication")
end

function LuaApplication:onAppPause()
    print("LuaApplication.onAppPause")
end

function LuaApplication:onAppResume()
    print("LuaApplication.onAppResume")
end

function LuaApplication:onAppStart()
    self.started = true
    print("LuaApplication.onAppStart")
end

function LuaApplication:onEvent(...)
    print("LuaApplication.onEvent", ...)
end

function LuaApplication:onDownloadGroupProgress(groupID, download)
end

function LuaApplication:onDeviceEvent(event, args)
end

function LuaApplication:onKeyPressEvent(key)
end

function LuaApplication:onPerformanceLevelChange(fps)
end

-- NetWorkProtocolParser hands every decoded packet to these.
function OnRecvPacket(sid, pid, ...)
    print("recv", sid, pid, ...)
end

function OnPrintPacket(sid, pid, ...)
    print("packet", sid, pid, ...)
end

-- PlayerInput hands the joystick and the touches to these first (its SetTable); returning 0 lets
-- C# go on to the player's control, which moves the main player.
PlayerInputHandler = {}

function PlayerInputHandler:onJoystickMoveStartDelegate()
    print("input: joystick start")
    return 0
end

function PlayerInputHandler:onJoystickMoveDelegate(move)
    print("input: joystick", move.x, move.y)
    return 0
end

function PlayerInputHandler:onJoystickMoveEndDelegate()
    print("input: joystick end")
    return 0
end

function PlayerInputHandler:onTouchStartDelegate(pos)
    print("input: touch", pos.x, pos.y, pos.z)
    return 0
end

-- UpdateScript asks for the update screen once the loaders and GameModeManager are up. This package
-- carries no downloadable groups, so the update is finished at once: the application's handlers
-- are handed to C# and the loading goes on.
local function OnUpdateInitUI()
    print("Lua update: nothing to download")
    Framework.ScriptEventInterface.Instance():SetTable("LuaApplication")
    GameState.GameModeManager.Instance:StartLuaApplication()
    Framework.PlayerInput.Instance:SetTable("PlayerInputHandler")
    Framework.PlayerInput.Instance:FindAndBindJoyStick("Joystick")
    GameCore.MsgDispatcher.SendMessage(GameCore.GlobalEventType.APPLICATION_EVT_LUA_UPDATEFINISH)
end

-- Reads the protocols that Lua handles, then connects where the app config says ("server.address",
-- "server.port"; port 0: no connection) and sends one Echo (250, 1) once the connection is up.
function StartNetwork()
    if NetWorkUnit == nil or NetWorkUnit.NetWorkProtocolParser == nil then
        return
    end
    local parser = NetWorkUnit.NetWorkProtocolParser.Instance()
    parser:Load("config/protocol/protocols.bytes")
    parser:Init()
    local port = AppDataModel.AppConfig_GetInt("server.port", 0)
    if port == 0 then
        return
    end
    local address = AppDataModel.AppConfig_GetString("server.address", "127.0.0.1")
    local net = NetWorkUnit.NetworkManager.Instance
    net:SetOnSocketCommunicateDelegate(function()
        print("connected to " .. address .. ":" .. port)
        NetWorkUnit.NetWorkProtocolParser.SendNetPacket(250, 1, 0, 42, "hello")
    end)
    print("connecting to " .. address .. ":" .. port)
    net:Connect(address, port)
end

function Main()
    print("Lua main started (" .. _VERSION .. ")")
    GameCore.MsgDispatcher.AddEventListener(GameCore.GlobalEventType.APPLICATION_EVT_UPDATE_INITUI, OnUpdateInitUI)
    StartNetwork()
end

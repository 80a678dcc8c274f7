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
    print("LuaApplication.onDownloadGroupProgress", groupID, download)
end

function LuaApplication:onDeviceEvent(event, args)
    print("LuaApplication.onDeviceEvent", event, args)
end

function LuaApplication:onKeyPressEvent(key)
    print("LuaApplication.onKeyPressEvent", key)
end

function LuaApplication:onPerformanceLevelChange(fps)
end

-- NetWorkProtocolParser hands every decoded packet to these.
function OnRecvPacket(sid, pid, ...)
    print("recv", sid, pid, ...)
    World.OnRecvPacket(sid, pid, ...)
    Map.OnRecvPacket(sid, pid, ...)
end

function OnPrintPacket(sid, pid, ...)
    print("packet", sid, pid, ...)
end

-- The main player's auto-battle: the AI manager's event (a tree's OnAIManagerEvent task, as in the
-- player_ai tree) turns it on and off through the C# entries meant for it: AI module 2 (AIPlayerStateHook:
-- find the nearest enemy, chase it, attack it) from its idle state, then no AI module. The hook's idle
-- first looks for drops to pick up: the player gets its drop collector (pickup range, AI's drop range in m).
PlayerAI = {}

function PlayerAI:OnAIManagerEvent(on)
    print("Lua: auto-battle " .. (on and "on" or "off"))
    if on then
        -- the monster types that the AI leaves alone (OptionInterface: none)
        Framework.OptionInterface.SetMonsterTypesAboutTried({})
        Framework.DropObjectInterface.Create_DropObjectCollector(self.handle, 5, 10)
        Lua.EntityInterface.PlayerAvatar_StartAIModule(2, "idle", true)
    else
        Lua.EntityInterface.PlayerAvatar_StopAIModule()
    end
end

-- The world: the spawn packets that the parser hands to Lua (entityscriptoptions' createEntityInLua:
-- 0/3 the main player, 0/4 another player, 0/2 a monster, NPC, pet or map object, 0/52 a special NPC,
-- 15/2 a drop) create their creatures through the C# entries meant for Lua, each with a table of its own
-- (World.entities, by handle) whose functions C# calls on the creature's events (entityscriptoptions' events).
World = { entities = {} }
local Entity = {}
Entity.__index = Entity
Entity.OnAIManagerEvent = function(self, on) PlayerAI.OnAIManagerEvent(self, on) end -- the main player's

local function At(v)
    return string.format("(%g, %g, %g)", v.x, v.y, v.z)
end

function Entity:OnCommandMoveStart(type, from, to)
    self.walking = UnityEngine.Time.time
    print("Lua: " .. self.name .. " walks from " .. At(from) .. " to " .. At(to))
end

function Entity:OnCommandMoveEnd(type, at)
    print(string.format("Lua: %s arrives at %s after %.1f s", self.name, At(at), UnityEngine.Time.time - self.walking))
end

function Entity:OnCommandMoveStop(type, nextType, at)
    print("Lua: " .. self.name .. " stops at " .. At(at))
end

function Entity:OnAttrChange(key, new, old)
    print("Lua: " .. self.name .. " attribute " .. key .. ": " .. tostring(old) .. " -> " .. tostring(new))
    return 0
end

local BuffEvents = { [1] = "added", [0] = "updated", [-1] = "removed", [-255] = "cleared" }

function Entity:OnBuffEvent(event, handle, id)
    print("Lua: " .. self.name .. " buff " .. tostring(id) .. " " .. BuffEvents[event] .. " (handle " .. tostring(handle) .. ")")
end

-- eAbnormalConditions.eTeleported: set while the creature is placed at once.
function Entity:OnAbnormalChange(condition, on)
    if condition == 5 and not on then
        print("Lua: " .. self.name .. " teleported to " .. At(Lua.EntityInterface.Creature_GetPosition3D(self.id)))
    end
end

-- EntityEventType.eStopMove (eResetPosition): the server has set the main player's position (0/1).
function Entity:OnEntityEvent(event, x, z)
    if event == 1 then
        print("Lua: " .. self.name .. " set at " .. At(Lua.EntityInterface.Creature_GetPosition3D(self.id)))
    end
end

-- DropObjectInterface calls this on the main player's table (with no self) when the server gives it a drop (15/1, result 0).
function Entity.CsharpCallOnDropObjectCollect(id, count)
    print("Lua: the main player collects item " .. id .. " x" .. count)
end

function Entity:OnRemove()
    print("Lua: " .. self.name .. " removed")
    World.entities[self.key] = nil
end

-- The C# objects that the entries for Lua return, by entity type (a boss, elite, monster-human, carried
-- one or animal is a monster too).
local Getters = { [1] = "GetMonster", [2] = "GetOtherPlayer", [3] = "GetPlayerAvatar", [4] = "GetOtherPet", [21] = "GetPlayerPet",
    [14] = "GetMonster", [15] = "GetMonster", [16] = "GetMonster", [17] = "GetMonster", [18] = "GetMonster" }
local Creators = { [2] = "CreateOtherPlayer", [3] = "CreatePlayer" }

local function Spawn(handle, name, id, type, attr, key)
    local entity = setmetatable({ handle = handle, name = name, key = key }, Entity)
    if type == 3 then
        Lua.EntityInterface.SetPlayerAvatarAttr(attr)
    end
    entity.id = Lua.LuaCustomExport[Creators[type] or "CreateNPC"](attr, type, type, -1, entity)
    local getter = Getters[type]
    local creature = getter and Lua.EntityInterface[getter](entity.id)
    if type == 3 then
        Lua.EntityInterface.SetPlayerAvatar(creature)
        -- Monsters beyond 20 m of the main player are culled (hidden), 16 shown at most.
        Lua.EntityInterface.EntityCullManager_SetMonsterCullRule("world", true, 20, 16, nil)
    end
    -- A creature prints as "name (class)"; the entries for Lua return no NPC or drop: their type is printed.
    local class = creature and tostring(creature):match("%(([^()]*)%)$") or "type " .. type
    local culled = creature and creature.IsCulled and ", culled" or ""
    print("Lua: " .. (type == 3 and "main player " or "spawned ") .. name .. " (" .. class .. ") at "
        .. At(Lua.EntityInterface.Creature_GetPosition3D(entity.id)) .. culled)
    return entity
end

-- GameInterface reports a creature's death (0/35) with its handle.
local function OnDead(args)
    local handle = tostring(args:GetValue(0))
    print("Lua: " .. (World.entities[handle] and World.entities[handle].name or handle) .. " dies")
end

local WorldSpawns = { ["0/2"] = Spawn, ["0/3"] = Spawn, ["0/4"] = Spawn, ["0/52"] = Spawn, ["15/2"] = Spawn }

function World.Start()
    GameCore.MsgDispatcher.AddEventListener(GameCore.GlobalEventType.ECS_DEAD, OnDead)
end

function World.OnRecvPacket(sid, pid, handle, name, id, type, attr, key)
    local spawn = WorldSpawns[sid .. "/" .. pid]
    if spawn then
        World.entities[key] = spawn(handle, name, id, type, attr, key)
    end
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
    Map.Report("joystick let go")
    return 0
end

function PlayerInputHandler:onTouchStartDelegate(pos)
    print("input: touch", pos.x, pos.y, pos.z)
    return 0
end

-- The main player's target changed (a tap on a creature selects it): its handle, or none.
function PlayerInputHandler:onSelectTarget(handle)
    print("input: target " .. (handle or "none"))
end

-- ChatInterface calls this table's functions by name (BindLua) on every send and receive.
LuaChat = {}

function LuaChat:OnPublicSend(ok, channel)
    print("chat: public send", ok, channel)
end

function LuaChat:OnPrivateSend(ok, actorId, actorName, message)
    print("chat: private send", ok, actorId, actorName, message)
end

function LuaChat:OnPublicReceive(ok, channel, flag, actorId, actorName, message, serverId)
    print("chat: public message", channel, actorName, message)
end

function LuaChat:OnPirvateReceive(ok, actorId, actorName, message)
    print("chat: private message", actorId, actorName, message)
end

function LuaChat:OnShowDialog(pos, message)
    print("chat: notice", message)
end

-- The chat's start: its Lua table, its channels (config/chat_settings.json) and where each kind of
-- notice shows (ChatInterface's types: 4 a dialog, 5 the chat window).
local function StartChat()
    Framework.ChatInterface.BindLua("LuaChat")
    Framework.ChatInterface.Initialize()
    Framework.ChatInterface.InitSysShowPos({ 4, 5 }, { 0, 0 }, { 16, 32 })
end

-- UpdateScript asks for the update screen once the loaders and GameModeManager are up. The update
-- runs when the app config names a CDN ("cdn": a file:// folder or a loopback http URL; empty: no
-- update): its file list (assetbundleServerInfo.bytes at its root) replaces the installed one, then
-- each group of UpdateGroups downloads its newer files ({cdn}/{version}/{path}) into the writable
-- folder; progress goes to LuaApplication:onDownloadGroupProgress (group, percent of its files).
-- After the update (or its error), the startup screen closes, the application's handlers are handed to C#
-- and the loading goes on.
local UpdateGroups = { 1 }

local function FinishUpdate()
    Helpers.ResourceHelper.UpdateScript_CloseUILoading()
    StartChat()
    Framework.ScriptEventInterface.Instance():SetTable("LuaApplication")
    GameState.GameModeManager.Instance:StartLuaApplication()
    Framework.PlayerInput.Instance:SetTable("PlayerInputHandler")
    Framework.PlayerInput.Instance:FindAndBindJoyStick("Joystick")
    GameCore.MsgDispatcher.SendMessage(GameCore.GlobalEventType.APPLICATION_EVT_LUA_UPDATEFINISH)
end

local function DownloadGroups(index)
    local group = UpdateGroups[index]
    if group == nil then
        print("Lua update: done")
        return FinishUpdate()
    end
    local size = Helpers.ResourceHelper.DownloadGroup(group, true, 4, function(progress, file, speed)
        print("Lua update: group " .. group .. " downloaded " .. file)
        LuaApplication:onDownloadGroupProgress(group, math.floor(progress * 100))
    end, function(err, groupID, version)
        if err ~= nil then
            print("Lua update: group " .. groupID .. " failed: " .. err)
            return FinishUpdate()
        end
        print("Lua update: group " .. groupID .. " is at version " .. version)
        DownloadGroups(index + 1)
    end)
    if size > 0 then
        print(string.format("Lua update: group %d, %g MB to download", group, size))
    else
        print("Lua update: group " .. group .. " is up to date")
        DownloadGroups(index + 1)
    end
end

local function OnUpdateInitUI()
    local cdn = AppDataModel.AppConfig_GetString("cdn", "")
    if cdn == "" then
        print("Lua update: nothing to download")
        return FinishUpdate()
    end
    Helpers.ResourceHelper.SetCDNBaseURL(cdn)
    Helpers.ResourceHelper.DownloadFileListManifest(cdn .. "/assetbundleServerInfo.bytes", function(err, topVersion)
        if err ~= nil then
            print("Lua update: file list failed: " .. err)
            return FinishUpdate()
        end
        print("Lua update: file list of " .. cdn .. ", top version " .. topVersion)
        DownloadGroups(1)
    end)
end

-- ApplicationStateController.eApplicationState's values (ChangeState(int) is the overload for Lua).
local AppState = { eLogin = 4, eGame = 5 }

local function StateName()
    local state = ApplicationStateController.GetCurrentState()
    for name, value in pairs(AppState) do
        if value == state then
            return name
        end
    end
    return tostring(state)
end

-- Entering a map. The server's enter-scene packet (20/1, protocols.txt) goes to SceneInterface.LoadSceneMap:
-- the arpg mode, the LoadScene scene, then MapLoader loads the map's config, scene, grid and scene data. Its
-- end comes as SCENE_LOAD_END (the scene id, whether it loaded, the loader's note). A loaded map is made
-- ready for its triggers, ON_MAP_LOAD_FINISH (the scene before, whether the scene changed, the map's name)
-- tells C#, which asks the server for the map's obstacles (20/10) and turns the map camera on, and the
-- main player gets the map camera and the ground events (MapEventTrigger, the fog of MapEventInterface).
Map = { sceneId = 0 }

local function MapPlayer()
    local entity = World.entities[Map.playerKey]
    return entity and entity.id
end

-- Where the main player stands, its grid area, whether its way east to the map's edge is open (the
-- gate, obstacle 1, blocks its cells once the server turns it on), and where the map camera is.
function Map.Report(what)
    local id = MapPlayer()
    if id == nil then
        return
    end
    local p = Lua.EntityInterface.Creature_GetPosition3D(id)
    local c = Framework.GameInterface.GetMainCamera().transform.position
    local east = Helpers.MapHelper.HasPath2D(p.x, p.z, 15.5, p.z) and "open" or "blocked"
    print(string.format("Lua: %s: player at (%.2f, %.2f) in area %d, way east %s, camera at (%.2f, %.2f, %.2f)", what,
        p.x, p.z, Helpers.MapHelper.GetAreaId(p), east, c.x, c.y, c.z))
end

local function EnterScene(fbId, sceneId, x, y, teleported, sceneName, mapName, cameraId)
    print(string.format("Lua: entering scene %d (%s), map %s", sceneId, sceneName, mapName))
    Map.mapName = mapName
    Framework.SceneInterface.LoadSceneMap(fbId, sceneId, x, y, teleported, sceneName, mapName, cameraId)
end

-- 0/3 names the main player (its handle and key), 20/1 (more than five fields: one array) enters a scene.
function Map.OnRecvPacket(sid, pid, ...)
    if sid == 0 and pid == 3 then
        Map.playerHandle, Map.playerKey = select(1, ...), select(6, ...)
    elseif sid == 20 and pid == 1 then
        EnterScene(table.unpack((...)))
    end
end

local function OnSceneLoadEnd(args)
    local sceneId, loaded, info = args[0], args[1], args[2]
    print("Lua: SCENE_LOAD_END", sceneId, loaded, info)
    if not loaded then
        return
    end
    local previous = Map.sceneId
    Map.sceneId = sceneId
    Framework.SceneInterface.SetSceneAllReady(true)
    GameCore.MsgDispatcher.SendMessage(GameCore.GlobalEventType.ON_MAP_LOAD_FINISH, previous, previous ~= sceneId, Map.mapName)
    local id = MapPlayer()
    if id ~= nil then
        Framework.GameInterface.SetupMapCamera(Lua.EntityInterface.GetPlayerAvatar(id), true)
        Framework.MapEventTrigger.Create_MapEventTrigger(Map.playerHandle)
        Framework.MapEventInterface.Create_Ground_FogEffectControl(Map.playerHandle)
    end
    Map.Report("map " .. Map.mapName .. " loaded")
end

-- The map's AreaTriggers (AreaTrigger._needSendEventToLua) tell the player's coming in (state 1) and leaving (3).
function PlayerInputHandler:onAreaEvent(state, eventId, index)
    Map.Report(string.format("area trigger %d, state %d", eventId, state))
end

-- Reads the protocols that Lua handles.
function StartNetwork()
    if NetWorkUnit == nil or NetWorkUnit.NetWorkProtocolParser == nil then
        return
    end
    local parser = NetWorkUnit.NetWorkProtocolParser.Instance()
    parser:Load("config/protocol/protocols.bytes")
    parser:Init()
end

-- The Login scene is in: connects where the app config says ("server.address", "server.port"; port 0,
-- the packaged value: no connection); once connected, the game state. A socket error leaves the state at login.
local function Login()
    local port = AppDataModel.AppConfig_GetInt("server.port", 0)
    if port == 0 then
        print("Lua: no server in the app config")
        return
    end
    local address = AppDataModel.AppConfig_GetString("server.address", "127.0.0.1")
    local net = NetWorkUnit.NetworkManager.Instance
    net:SetOnSocketCommunicateDelegate(function()
        print("Lua: connected to " .. address .. ":" .. port)
        ApplicationStateController.ChangeState(AppState.eGame)
        print("Lua: state " .. StateName())
    end)
    net:SetOnSocketErrorEventDelegate(function(type, code, err)
        print("Lua: no connection (" .. type .. ", " .. code .. "), state " .. StateName())
    end)
    print("Lua: connecting to " .. address .. ":" .. port)
    net:Connect(address, port)
end

-- LevelLoadingManager has loaded a scene: in the login state, that is the Login scene.
local function OnLevelChanged()
    if ApplicationStateController.GetCurrentState() == AppState.eLogin then
        Login()
    end
end

-- The loading has ended (LoadingScript sends it once the general prefabs are in): the startup loading
-- is finished for C#, and the application goes to the login state (LevelLoadingManager loads the Login scene).
local function OnLoadingEnd()
    print("Lua: loading finished")
    GameCore.MsgDispatcher.SendMessage(GameCore.GlobalEventType.ApplicationStartupLoadingFinish)
    ApplicationStateController.ChangeState(AppState.eLogin)
end

function Main()
    print("Lua main started (" .. _VERSION .. ")")
    GameCore.MsgDispatcher.AddEventListener(GameCore.GlobalEventType.TAKE_BATTLEUI_FROM_POOL, OnLoadingEnd)
    GameCore.MsgDispatcher.AddEventListener(GameCore.GlobalEventType.APPLICATION_EVT_UPDATE_INITUI, OnUpdateInitUI)
    -- DeviceComponent hands the platform's device events (and OnGUI's key presses) to these each frame.
    Helpers.DeviceHelper.SetCallbacks(function(event, args) LuaApplication:onDeviceEvent(event, args) end,
        function(key) LuaApplication:onKeyPressEvent(key) end)
    GameCore.MsgDispatcher.AddEventListener(GameCore.GlobalEventType.OnLevelChanged, OnLevelChanged)
    GameCore.MsgDispatcher.AddEventListener(GameCore.GlobalEventType.SCENE_LOAD_END, OnSceneLoadEnd)
    StartNetwork()
    World.Start()
end

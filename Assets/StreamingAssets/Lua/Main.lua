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
end

function OnPrintPacket(sid, pid, ...)
    print("packet", sid, pid, ...)
end

function Main()
    print("Lua main started (" .. _VERSION .. ")")
end


-- ==== The AI run (dev)
AIRun = {}

function AIRun.Request(skill)
    print("Lua: skill request " .. skill)
    NetWorkUnit.NetWorkProtocolParser.SendNetPacket(34, 1, 0, skill)
end

function AIRun.SkillList(slot, skill, level, cd, group)
    Framework.SkillInterface.SetPlayerUserSkillRequest(AIRun.Request)
    Framework.SkillInterface.InitWithNetSkillList(0, { { slot, skill, level, cd, 0, group, 0, 0, 0 } })
    print("Lua: skill " .. skill .. " learnt")
    GameState.GameModeManager.Instance:SetupBehavior(2)
    GameState.GameModeManager.Instance:EnableBehavior()
    print("Lua: tree player_ai started")
end

local OnRecvPacketBeforeAI = OnRecvPacket
function OnRecvPacket(sid, pid, ...)
    OnRecvPacketBeforeAI(sid, pid, ...)
    if sid == 34 and pid == 0 then
        AIRun.SkillList(...)
    end
end


-- A run's own skill script (appended to a copy of Main.lua in the writable folder's Lua/): the server's
-- skill packets (config/protocol/protocols.txt, system 34) as the Lua side handles them. The skill list
-- gives the main player its skills, then the run presses the first one's button (SkillInterface, as the
-- skill buttons do); the cast's request goes to the server; a creature's cast goes to its
-- CommandServerSkill, a skill action's hit to SkillEffectCreator.
SkillTry = {}

-- The creature of a handle that Lua created (World.entities, by the handle's text), as the entries for Lua give it.
local Getters = { "GetPlayerAvatar", "GetOtherPlayer", "GetMonster", "GetPlayerPet", "GetOtherPet" }
function SkillTry.Creature(handle)
    local entity = World.entities[tostring(handle)]
    for _, getter in ipairs(entity and Getters or {}) do
        local creature = Lua.EntityInterface[getter](entity.id)
        if creature ~= nil then
            return creature
        end
    end
end

function SkillTry.Request(skill)
    print("Lua: skill request " .. skill)
    NetWorkUnit.NetWorkProtocolParser.SendNetPacket(34, 1, 0, skill)
end

-- slot, skill, level, cooldown left, last use, cooldown group, type, target type, priority
function SkillTry.SkillList(slot, skill, level, cd, group)
    Framework.SkillInterface.SetPlayerUserSkillRequest(SkillTry.Request)
    Framework.SkillInterface.InitWithNetSkillList(0, { { slot, skill, level, cd, 0, group, 0, 0, 0 } })
    print("Lua: skill " .. skill .. " learnt, its button pressed: " .. Framework.SkillInterface.PlayerUseSkillSlot(skill, true))
end

function SkillTry.CreatureSkill(handle, skill, level, target, x, z)
    local creature = SkillTry.Creature(handle)
    print("Lua: " .. World.entities[tostring(handle)].name .. " casts " .. skill .. ": " .. tostring(creature:CommandServerSkill(skill, level, target, x / 100, z / 100, 0, 0)))
end

function SkillTry.SkillHit(handle, skill, action, x, z, target)
    local creature = SkillTry.Creature(handle)
    local lookup = GameLogic.EntityManager.Instance
    if target == 0 then
        print("Lua: skill " .. skill .. " action " .. action .. " hits its last targets")
        GameState.Effect.SkillEffectCreator.PlaySkillActionEffect(creature, skill, action, x / 100, z / 100, lookup)
    else
        print("Lua: skill " .. skill .. " action " .. action .. " hits " .. tostring(target))
        local targets = System.Collections.Generic.List_long.New()
        targets:Add(target)
        GameState.Effect.SkillEffectCreator.PlaySkillActionEffectWithHitEffect(creature, skill, action, x / 100, z / 100, targets, lookup)
    end
end

SkillTry.Packets = { [0] = SkillTry.SkillList, [2] = SkillTry.CreatureSkill, [3] = SkillTry.SkillHit }

local OnRecvPacketBeforeSkill = OnRecvPacket
function OnRecvPacket(sid, pid, ...)
    OnRecvPacketBeforeSkill(sid, pid, ...)
    local handle = sid == 34 and SkillTry.Packets[pid]
    if handle and type(...) == "table" then
        handle(table.unpack(...)) -- a packet of more than five fields comes as one table of them
    elseif handle then
        handle(...)
    end
end

local MainBeforeSkill = Main
function Main()
    MainBeforeSkill()
    GameCore.MsgDispatcher.AddEventListener(GameCore.GlobalEventType.BULLET_TIME_START, function() Map.Report("bullet time starts") end)
    GameCore.MsgDispatcher.AddEventListener(GameCore.GlobalEventType.BULLET_TIME_END, function() Map.Report("bullet time ends") end)
end

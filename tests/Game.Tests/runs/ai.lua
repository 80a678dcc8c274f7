
-- The AI run's script (appended to a copy of Main.lua in the writable folder's Lua/; README "AI"): what the
-- missing UI scripts did with the AI entries. The server's skill list (34/0) gives the main player the
-- fireball, also as its normal attack; its own pet (type 21) joins the battle pets and starts its AI. Then
-- the scene's trees run on GameModeManager's proxy from common_behavior_config's rows: idle (1), whose UI
-- message starts player_ai (2), which turns the main player's auto-battle on and, after its wait, off
-- (PlayerAI in Main.lua); the battle pets then follow their owner. A tree name that is not shipped is tried
-- once. The NPC's server AI states are printed as the auto-battle starts and stops; the key A presses the
-- attack button, and pressed again lets it go.
AIRun = {}

function AIRun.Request(skill)
    print("Lua: skill request " .. skill)
    NetWorkUnit.NetWorkProtocolParser.SendNetPacket(34, 1, 0, skill)
end

-- slot, skill, level, cooldown left, cooldown group
function AIRun.SkillList(slot, skill, level, cd, group)
    Framework.SkillInterface.SetPlayerUserSkillRequest(AIRun.Request)
    Framework.SkillInterface.InitWithNetSkillList(0, { { slot, skill, level, cd, 0, group, 0, 0, 0 } })
    Framework.SkillInterface.SetNormalAttack({ skill })
    print("Lua: skill " .. skill .. " learnt")
    AIRun.StartTree(1)
    print("Lua: tree no_such_tree set: " .. tostring(AIRun.tree:SetCurrentBehavior("no_such_tree")))
end

-- A common_behavior_config row's tree on GameModeManager's proxy, started.
function AIRun.StartTree(row)
    AIRun.tree = GameState.GameModeManager.Instance:SetupBehavior(row)
    GameState.GameModeManager.Instance:EnableBehavior()
    print("Lua: tree of row " .. row .. " started")
end

-- The idle tree's message (SendUIMessage's ShowMessageBox: open, main, window, number, ...).
function AIRun.OnShowMessageBox(args)
    print("Lua: UI message: open " .. args:GetValue(2))
    AIRun.StartTree(2)
end

function AIRun.OnPetSpawned(entity)
    Framework.PetInterface.RegisterBattlePlayerPet(Lua.EntityInterface.GetPlayerPet(entity.id), 0, false)
    print("Lua: " .. entity.name .. " joins the battle pets, its AI starts: " .. tostring(Lua.EntityInterface.Creature_StartAI(entity.id, "idle", 0)))
end

-- entity_attr.entity_ai_state (key -301): a bit for each server AI state the NPC is in (3: turning).
function AIRun.PrintNpcStates()
    print("Lua: " .. AIRun.npc.name .. "'s server AI states: " .. Lua.EntityInterface.Creature_GetAttrInt(AIRun.npc.id, -301))
end

local OnAIManagerEventBeforeRun = PlayerAI.OnAIManagerEvent
function PlayerAI:OnAIManagerEvent(on)
    OnAIManagerEventBeforeRun(self, on)
    AIRun.PrintNpcStates()
    if not on then
        print("Lua: the battle pets follow their owner")
        Framework.PetInterface.StartAI("follow", 0)
    end
end

local OnKeyPressEventBeforeRun = LuaApplication.onKeyPressEvent
function LuaApplication:onKeyPressEvent(key)
    OnKeyPressEventBeforeRun(self, key)
    if key == "A" and not AIRun.attacking then
        print("Lua: attack button down")
        Lua.EntityInterface.PlayerAvatar_StartNormalAttack()
    elseif key == "A" then
        print("Lua: attack button up")
        Lua.EntityInterface.PlayerAvatar_StopNormalAttack()
    end
    AIRun.attacking = key == "A" and not AIRun.attacking
end

local OnRecvPacketBeforeAI = OnRecvPacket
function OnRecvPacket(sid, pid, ...)
    OnRecvPacketBeforeAI(sid, pid, ...)
    local entity = World.entities[select(6, ...)]
    if sid == 34 and pid == 0 then
        AIRun.SkillList(...)
    elseif sid == 0 and pid == 2 and select(4, ...) == 21 then
        AIRun.OnPetSpawned(entity)
    elseif sid == 0 and pid == 2 and select(4, ...) == 6 then
        AIRun.npc = entity
    end
end

local MainBeforeAI = Main
function Main()
    MainBeforeAI()
    GameCore.MsgDispatcher.AddEventListener(GameCore.GlobalEventType.ShowMessageBox, AIRun.OnShowMessageBox)
end

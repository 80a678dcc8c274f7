
-- A run's own HUD script (after Main.lua; the server plays runs/hud.packets): a monster's HP loss floats
-- over it as combat text (HUDHelpers.SimpleFloatTextEntity, normal damage) when its HP (attribute 8)
-- drops. The HUD itself, the name and HP bar over each creature, is the game's. C# takes a creature's
-- functions from its table when it is created: the creatures' shared functions (the main player's
-- table's metatable) change before the monsters come.
local SpawnBeforeHud = World.OnRecvPacket
function World.OnRecvPacket(sid, pid, handle, name, id, type, attr, key)
    SpawnBeforeHud(sid, pid, handle, name, id, type, attr, key)
    local Entity = type == 3 and getmetatable(World.entities[key])
    if Entity then
        local OnAttrChange = Entity.OnAttrChange
        function Entity:OnAttrChange(key, new, old)
            local monster = Lua.EntityInterface.GetMonster(self.id)
            if key == 8 and monster and new < old then
                Helpers.HUDHelpers.SimpleFloatTextEntity(0, monster, tostring(old - new), { 0, 0, 0 })
            end
            return OnAttrChange(self, key, new, old)
        end
    end
end

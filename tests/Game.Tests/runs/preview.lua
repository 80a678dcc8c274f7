
-- A run's own preview script (after Main.lua and runs/ui.lua): once the main window has started, the UI
-- actor preview shows its stage, builds the actor of model 1 (a placeholder body) and has it cast the
-- fireball (skill 1001); the window's 3D display stand (its child 1) builds model 1 and casts it too.
local StartBeforePreview = UiTry.Start
function UiTry:Start()
    StartBeforePreview(self)
    ActorSystem.UIActorScene.ShowScene(0, 10, 0.5, 0.5, 1, false)
    ActorSystem.UIActorScene.ChangeModel(0, 1, 1, 0, 0.5, 0.5, 1, 0)
    ActorSystem.UIActorScene.UseSkill(0, 1001)
    print("preview: model 1 asked to cast 1001")
    UiTry.window:SetChild3DDisplayStand(1, 1, { 0, 0, 0 }, 1, { 0, 0, 0 }, { 0, 180, 0 }, 0, { 0, 0, 0 })
    UiTry.window:Use3DDisplaySkill(1, 1001)
    print("preview: display stand asked to show model 1 and cast 1001")
end

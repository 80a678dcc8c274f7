
-- A run's own notices script (after Main.lua and runs/ui.lua): once the main window has started, one notice
-- of each kind that SystemMsgTip's parts show (GameInterface.Send*).
local StartBeforeNotices = UiTry.Start
function UiTry:Start()
    StartBeforeNotices(self)
    local notify = Framework.GameInterface
    notify.SendHorseLampMessage("lamp notice")
    notify.SendSystemNotifyMergeMsg("merged notice")
    notify.SendPlayerWarning("warning notice")
    notify.SendAttrChangeNotify("exp +120")
    notify.SendSealTip("seal notice")
    notify.SendPlayerWarnNotifyXY("notice at a position", { 0, 200, 0 })
    notify.SendFightTip(1500, 1000)
    notify.SendAdvanceTipXY("blessing +5", { 100, 0, 0 }, 0)
    print("notices: one of each kind sent")
end

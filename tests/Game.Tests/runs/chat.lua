
-- A run's own chat script (after Main.lua and runs/ui.lua, whose window gives it a timer; the server plays
-- runs/chat.packets): once the main player is in, the notice of the private chat kept from the last run;
-- an empty message and a private one to no one chosen, which the game refuses; one on the team channel;
-- then a voice message recorded for two seconds and sent on the team channel (its text from speech to
-- text). The server answers the message, sends a private one, and relays the voice message, which is
-- fetched and played.
ChatTry = {}

function LuaChat:ShowXiaoXiTongZhi2(actorId, actorName, icon, job, level)
    print("chat: unread private chat from", actorId, actorName)
end

function LuaChat:OnPublicReceive(ok, channel, flag, actorId, actorName, message, serverId)
    print("chat: public message", channel, actorName, message)
    local fileId = string.match(message, "<v_o_i_c_e%s*len=%d+%s*id=(%w+)%s*/>")
    if fileId then
        Framework.ChatInterface.Instance:PlayVoice(fileId, actorId)
        UiTry.window:StartTimer(0.5, 1, function() print("voice: playing", Framework.GVoiceCompoment.IsPlaying) end)
        UiTry.window:StartTimer(5, 1, function() print("voice: playing", Framework.GVoiceCompoment.IsPlaying) end)
    end
end

function ChatTry.Start()
    local chat = Framework.ChatInterface
    chat.Instance:RefreshTongZhi()
    chat.Req_SendPublicMsg(2, "")
    print("chat: private send with no one chosen", chat.Req_SendPrivateMsg("anyone?"))
    chat.Req_SendPublicMsg(2, "hello team")
    print("voice: recording", chat.Instance:StartRecord())
    UiTry.window:StartTimer(2, 1, function()
        local seconds = chat.Instance:EndRecord()
        print("voice: recorded", seconds)
        chat.Instance:StartVoiceHand(seconds, true, 2)
    end)
end

local RecvBeforeChat = OnRecvPacket
function OnRecvPacket(sid, pid, ...)
    RecvBeforeChat(sid, pid, ...)
    if sid == 0 and pid == 3 then
        ChatTry.Start()
    end
end

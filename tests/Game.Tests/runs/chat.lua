
-- A run's own chat script (after Main.lua and runs/ui.lua, whose window gives it a timer; the server plays
-- runs/chat.packets): once the main player is in, the notice of the private chat kept from the last run;
-- an empty message and a private one to no one chosen, which the game refuses; one on the team channel;
-- then a voice message recorded for two seconds and sent on the team channel (its text from speech to
-- text). The server answers the message, sends a private one, and relays the voice message, which is
-- fetched and played. The chat window (ui/chatwindow.ab), opened first, follows: on a private message the
-- script prints its contacts (job-id-name-level-unread-icon: unread is the red point) and picks the first,
-- the most recent, which opens the private channel on it; a private message and, once the team voice is
-- played, a private voice message go to it.
ChatTry = {}
ChatWin = {}

function ChatWin:OnChannelChanged(channel, inputable)
    print("chat window: channel", channel)
end

function ChatWin:SetIsShowTongZhiIcon(show)
end

local LoadedBeforeChat = UiTry.OnWindowLoaded
function UiTry.OnWindowLoaded(name, go, abname)
    if name ~= "ChatWindow" then
        return LoadedBeforeChat(name, go, abname)
    end
    local window = Lua.UIManager.CreateWindow(go, 3, abname)
    Lua.LuaCustomExport.BindWindow(window, ChatWin)
    ChatWin.window = GameLogic.GUI.ChatWindow.GetComponent_ChatWindow(window.gameObject)
    print("chat window: open on channel", ChatWin.window.CurrentChannel)
    ChatTry.Send()
end

local PrivateBeforeWindow = LuaChat.OnPirvateReceive
function LuaChat:OnPirvateReceive(ok, actorId, actorName, message)
    PrivateBeforeWindow(self, ok, actorId, actorName, message)
    local contacts = ChatWin.window:GetLianXiRen()
    print("chat window: contacts", contacts)
    if not ChatWin.picking then
        ChatWin.picking = true
        UiTry.window:StartTimer(1, 1, function() ChatWin.Pick(contacts) end)
    end
end

function ChatWin.Pick(contacts)
    ChatWin.window:OpenPrivateChannelWidthActorId(string.match(contacts, "^%d+%-(%d+)%-([^-]+)%-"))
    print("chat window: contacts", ChatWin.window:GetLianXiRen())
    Framework.ChatInterface.Req_SendPrivateMsg("see-you-there")
    ChatWin.SendVoice("picked")
end

-- The private voice message, once the contact is picked and the team voice message played.
function ChatWin.SendVoice(step)
    ChatWin[step] = true
    if not (ChatWin.picked and ChatWin.played) then
        return
    end
    ChatTry.SendVoice(false, 4)
end

-- Two seconds of voice recorded and sent (its text from speech to text), publicly on a channel or to the
-- private chat's contact.
function ChatTry.SendVoice(isPublic, channel)
    local chat = Framework.ChatInterface
    print("voice: recording", chat.Instance:StartRecord())
    UiTry.window:StartTimer(2, 1, function()
        local seconds = chat.Instance:EndRecord()
        print("voice: recorded", seconds)
        chat.Instance:StartVoiceHand(seconds, isPublic, channel)
    end)
end

function LuaChat:ShowXiaoXiTongZhi2(actorId, actorName, icon, job, level)
    print("chat: unread private chat from", actorId, actorName)
end

function LuaChat:OnPublicReceive(ok, channel, flag, actorId, actorName, message, serverId)
    print("chat: public message", channel, actorName, message)
    local fileId = string.match(message, "<v_o_i_c_e%s*len=%d+%s*id=(%w+)%s*/>")
    if fileId then
        Framework.ChatInterface.Instance:PlayVoice(fileId, actorId)
        UiTry.window:StartTimer(0.5, 1, function() print("voice: playing", Framework.GVoiceCompoment.IsPlaying) end)
        UiTry.window:StartTimer(5, 1, function()
            print("voice: playing", Framework.GVoiceCompoment.IsPlaying)
            ChatWin.SendVoice("played")
        end)
    end
end

function ChatTry.Start()
    Framework.ChatInterface.Instance:RefreshTongZhi()
    Lua.UIManager.LoadWindow("ChatWindow", "ui/chatwindow.ab", "chatwindow")
end

function ChatTry.Send()
    local chat = Framework.ChatInterface
    chat.Req_SendPublicMsg(2, "")
    print("chat: private send with no one chosen", chat.Req_SendPrivateMsg("anyone?"))
    chat.Req_SendPublicMsg(2, "hello team")
    ChatTry.SendVoice(true, 2)
end

local RecvBeforeChat = OnRecvPacket
function OnRecvPacket(sid, pid, ...)
    RecvBeforeChat(sid, pid, ...)
    if sid == 0 and pid == 3 then
        ChatTry.Start()
    end
end

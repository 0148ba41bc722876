/*
 * Turns dialogue entries from JSON into a static queue and shows them one at a time in a guide
 * dialog, each filling either the left or the right speaker side. Show closes the dialog it opened
 * last and opens the next entry. It is then called again from that dialog's callback, so the
 * caller's callback runs with 1 only once the queue is empty.
 */
using System.Collections.Generic;
using LitJson;

public class Dialogue
{
    public string strId;
    public string content;
    public string leftPerson;
    public string leftName;
    public string rightPerson;
    public string rightName;
}

public class DialogueShow
{
    static private Queue<Dialogue> m_queDialogues = new Queue<Dialogue>();
    static private UnityEngine.GameObject m_pobjDialogueLayer = null;

    static public void Add(JsonData dialogs)
    {
        for (int i = 0; i < dialogs.Count; i++)
        {
            Dialogue dialogue = new Dialogue();

            dialogue.content = dialogs[i]["Dialogue"].ToString();
            // Orientations 1 puts the speaker on the left and any other integer puts it on the
            // right; a non-integer value makes int.Parse throw.
            if (int.Parse(dialogs[i]["Orientations"].ToString()) == 1)
            {
                dialogue.leftPerson = dialogs[i]["Icon"].ToString();
                dialogue.leftName = dialogs[i]["NPC"].ToString();
                // The placeholder name "player_name" is replaced by the player's nickname, and the
                // icon gets a sex prefix. With Sex 0 and Icon "hero" the icon becomes "m_hero";
                // with any other sex it becomes "f_hero".
                if (dialogue.leftName == "player_name")
                {
                    dialogue.leftPerson = (UserData.Instance.Info.Sex == 0 ? "m_" : "f_") + dialogue.leftPerson;
                    dialogue.leftName = UserData.Instance.Info.NickName;
                }

            }
            else
            {
                dialogue.rightPerson = dialogs[i]["Icon"].ToString();
                dialogue.rightName = dialogs[i]["NPC"].ToString();
                if (dialogue.rightName == "player_name")
                {
                    dialogue.rightPerson = (UserData.Instance.Info.Sex == 0 ? "m_" : "f_") + dialogue.rightPerson;
                    dialogue.rightName = UserData.Instance.Info.NickName;
                }
            }

            m_queDialogues.Enqueue(dialogue);
        }

    }

    static public void Add(Dialogue dialog)
    {
        m_queDialogues.Enqueue(dialog);
    }

    static public void Show(MessageBox.MessageBoxCallback cb)
    {
        // Closing the previous dialog here keeps one dialogue layer open at a time, and also
        // closes the last one when the queue runs out.
        if (m_pobjDialogueLayer != null)
        {
            UISystem.Instance.DestroyGuideDialog(m_pobjDialogueLayer);
        }

        m_pobjDialogueLayer = null;

        if (m_queDialogues.Count == 0)
        {
            if (cb != null)
                cb(1);
            return;
        }

        Dialogue dialog = m_queDialogues.Dequeue();

        UISystem.Instance.CreateDialogGuideBox("Guide/White_Dialog", delegate(UnityEngine.GameObject layer)
        {
            m_pobjDialogueLayer = layer;
            layer.GetComponent<StepDialog>().Init(dialog);
            layer.GetComponent<StepDialog>().SetCallback(delegate(int ret)
            {
                DialogueShow.Show(cb);
            } );
        } );
    }
}

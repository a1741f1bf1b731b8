/*
 * Shows one server entry in the server list. ServerPanel calls Init once to link the drag scroll
 * view and itself, then calls SetData for each server shown, which derives the status, the new
 * flag and a town picture and then redraws. Each redraw also reports to ServerPanel whether this
 * entry holds the selected server, so the selection highlight follows the data when entries are
 * reused.
 */
using UnityEngine;

public class ServerItem : MonoBehaviour 
{
    public UILabel NameLbl;
    public UILabel IndexLbl;
    public UI2DSprite StatusSp;
    public UILabel StatusLbl;
    public GameObject NewFlag;
    public UI2DSprite TownSprite;
    public UIDragScrollView _dragScrollView;

    RegServerInfo _info;
    public RegServerInfo Info { get { return _info; } }

    ServerStatusType _statusType = ServerStatusType.Closed;
    bool _isNew = false;
    string _townName = string.Empty;

    ServerPanel _manager;

    public void Init(UIScrollView scrollView, ServerPanel manager)
    {
        _dragScrollView.scrollView = scrollView;
        _manager = manager;
    }

    public void SetData(RegServerInfo info)
    {
        _info = info;
        // The raw status number is cast to the enum, and Smooth is the only status that shows the
        // new flag.
        _statusType = (ServerStatusType)info.status;
        if (_statusType == ServerStatusType.Smooth)
            _isNew = true;
        else
            _isNew = false;

        // Picks one of four town pictures by server id: id 10 gives S_2.
        _townName = "S_" + (_info.id % 4).ToString();

        UpdateUI();
    }

    private void UpdateUI()
    {
        // A two-character name is spread out with three spaces between the characters.
        if (_info.name.Length == 2)
        {
            NameLbl.text = _info.name[0].ToString() + "   " + _info.name[1].ToString();
        }
        else
        {
            NameLbl.text = _info.name;
        }

        if (ProxyUser.Instance.RecServerIdDict.ContainsKey(_info.id))
        {
            IndexLbl.text = ProxyUser.Instance.RecServerIdDict[_info.id].ToString();
        }
        else
        {
            IndexLbl.text = "-";
        }

        StatusSp.color = GetStatusColor(_statusType);
        StatusLbl.text = GetStatusName(_statusType);
        NewFlag.SetActive(_isNew);

        // The sprite's name records which picture is loaded, so the picture is reloaded only when
        // the town changes.
        if (TownSprite.name != _townName)
        {
            TownSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$ServerPanel/" + _townName);
            TownSprite.name = _townName;

            TownSprite.MakePixelPerfect();
        }

        // The server is matched by reference against the panel's stored selection.
        if (_manager.SelectServerInfo != null && _manager.SelectServerInfo == _info)
        {
            _manager.OnSelectItem(this);
        }
        else
        {
            _manager.UnSelectItem(this);
        }
    }

    public string GetStatusName(ServerStatusType status)
    {
        // Crowded and Full share the same text and the same red colour; unknown values fall back
        // to the Closed text and grey.
        if (status == ServerStatusType.Closed)
            return "闭关修整";
        else if (status == ServerStatusType.Smooth)
            return "畅意江湖";
        else if (status == ServerStatusType.Crowded)
            return "人满为患";
        else if (status == ServerStatusType.Full)
            return "人满为患";

        return "闭关修整";
    }

    public Color GetStatusColor(ServerStatusType status)
    {
        if (status == ServerStatusType.Closed)
            return new Color(0x9a / 255f, 0x9a / 255f, 0x9a / 255f, 1f);
        else if (status == ServerStatusType.Smooth)
            return new Color(0, 1, 0);
        else if (status == ServerStatusType.Crowded)
            return new Color(1, 0, 0);
        else if (status == ServerStatusType.Full)
            return new Color(1, 0, 0);

        return new Color(0x9a / 255f, 0x9a / 255f, 0x9a / 255f);
    }

    public void Invoke_Click()
    {
        _manager.OnSelectItem(this);
    }
}

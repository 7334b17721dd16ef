/*
 * Fills a mission row with a name, an icon, "value/condition" progress, and a tick once the goal
 * is met.
 */
using UnityEngine;

public class MissionUI : MonoBehaviour
{
    [SerializeField]
    private TextMesh _Name;
    [SerializeField]
    private TextMesh _Progress;
    [SerializeField]
    private GameObject _Tick;
    [SerializeField]
    private SpriteRenderer _Sprite;
    [SerializeField]
    private GameObject bg;
    public MissionType missionType;

    public void Set(string name, int condition, int value, Sprite sp)
    {
        // A null sprite keeps the current icon.
        if (sp)
            _Sprite.sprite = sp;

        _Name.text = name;
        SetProgess(value, condition);
    }

    public void Set(string name, float condition, float value, Sprite sp)
    {
        // Rounds both numbers, so 2.4 of 4.6 shows "2/5".
        Set(name, Mathf.RoundToInt(condition), Mathf.RoundToInt(value), sp);
    }

    public void Set(float condition, float value, Sprite sp, MissionType _missionType)
    {
        // Any type other than these four keeps the existing name.
        switch(_missionType)
        {
            case MissionType.ONE_WHEEL:
                _Name.text = LocalizationManager.GetText("gameplay_missions_oneWheel");
                break;
            case MissionType.OVERTAKE:
                _Name.text = LocalizationManager.GetText("gameplay_missions_overtake");
                break;
            case MissionType.WRONG_WAY:
                _Name.text = LocalizationManager.GetText("gameplay_missions_wrongWay");
                break;
            case MissionType.AI:
                _Name.text = LocalizationManager.GetText("opponent_quest_daily");
                // AI rows move the icon to x 293.8 and hide progress and tick; the tick line after
                // the switch shows the tick again once value reaches condition.
                var pos = _Sprite.transform.localPosition;
                pos.x = 293.8f;
                _Sprite.transform.localPosition = pos;
                _Progress.gameObject.SetActive(false);
                _Tick.gameObject.SetActive(false);
                break;
        }
        missionType = _missionType;
        _Sprite.sprite = sp;
        // Floats print unrounded here, so 3.5 of 10 reads "3.5/10"; unlike the string overload,
        // the sprite is set even when null.
        _Progress.text = string.Format("{0}/{1}", value, condition);
        _Tick.SetActive(value >= condition);
    }

    public void SetProgess(int value, int condition)
    {
        _Progress.text = string.Format("{0}/{1}", value, condition);
        // 3 of 5 shows "3/5" with no tick; 5 of 5 or more shows the tick.
        _Tick.SetActive(value >= condition);
    }
}

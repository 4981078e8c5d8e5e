/*
 * Fills a dark gauge over time during play and ends the game when it is full. Each frame in PLAY,
 * _currentCP rises by _secondCP per second, is kept at least 0, and is shown at 1% fill per point,
 * so 100 points fill it. An aura effect moves along with the fill level. Damage raises the gauge,
 * while attacks, kills and explicit decreases lower it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DarkGauge : MonoBehaviour
{
    private float _maxCP;
    private float _secondCP;
    private float _attackCP;
    private float _currentCP;
    private bool _isPlay;

    public Image _darkGauge;
    public ParticleSystem _uiAura;
    public GameObject _uiAuraObject;
    public GameObject _uiEyeBeam;
    private float _auraStartPos;
    private float _gaugeWidth;

    void Start()
    {
        _maxCP = DataManager.Instance._playerData._hp;
        // The first stage's rates apply until SetGaugeInfo is called again.
        SetGaugeInfo(DataManager.Instance._stageData[0]);
        _isPlay = true;
        // OnEnable runs before Start while _isPlay is still false, so only this call starts the
        // first loop.
        StartCoroutine(GaugeUpdate());
        _darkGauge.fillAmount = 0;
        _uiAura.Stop();
        _uiAuraObject.SetActive(false);
        _uiEyeBeam.SetActive(false);
        _auraStartPos = _uiAuraObject.transform.position.x;
        // The aura moves left from its start x by the gauge width times the fill. Example: width 4
        // and fill 0.5 put it 2 units left.
        _gaugeWidth = _darkGauge.sprite.bounds.size.x;
    }

    private float secondCPDecrease;

    public void SetGaugeInfo(StageData stageData)
    {
        // secondCPDecrease is a fraction taken off the stage rate. Example: 0.2 keeps 80%.
        _secondCP = stageData._secondCP * (1 - secondCPDecrease);
        _attackCP = stageData._attackCP;
    }

    void OnEnable()
    {
        if (_isPlay) StartCoroutine(GaugeUpdate());
    }

    void OnDisable()
    {
        // Disabling stops the loop. OnEnable restarts it only while the game has not timed out.
        StopAllCoroutines();
    }

    IEnumerator GaugeUpdate()
    {
        while (_isPlay)
        {
            // 게임이 진행중인 경우
            if (GameManager.Instance._gameState == E.GAMESTATE.PLAY)
            {
                _currentCP += _secondCP * Time.deltaTime;

                if (_currentCP < 0)
                {
                    _currentCP = 0;
                }

                // Image.fillAmount is clamped to 0–1, so values of _currentCP above 100 still show
                // as full.
                _darkGauge.fillAmount = _currentCP * 0.01f;


                // 게이지가 가득 차지 않은 경우
                if (_darkGauge.fillAmount < 1)
                {
                    // 어둠의 기운이 처음 켜질 때
                    if (!_uiAuraObject.activeSelf)
                    {
                        _uiAura.Play();
                        _uiAuraObject.SetActive(true);
                        _uiEyeBeam.SetActive(true);
                    }

                    _uiAuraObject.transform.position = new Vector2(_auraStartPos - _gaugeWidth * _darkGauge.fillAmount, _uiAuraObject.transform.position.y);

                    // The warning is on from 70% fill and off below it.
                    if (_darkGauge.fillAmount >= 0.7f)
                    {
                        if (_darkGauge.fillAmount >= 1f)
                        {
                            GameManager.Instance.GaugeWarning(false);
                        }
                        GameManager.Instance.GaugeWarning(true);
                    }
                    else
                    {
                        GameManager.Instance.GaugeWarning(false);
                    }
                }
                // 게이지가 가득 찬 경우
                else
                {
                    if (_uiAuraObject.activeSelf)
                    {
                        _uiAura.Stop();
                        _uiAuraObject.SetActive(false);
                        _uiEyeBeam.SetActive(false);
                    }
                    // Clearing _isPlay ends the loop, so GameTimeOut is called once.
                    _isPlay = false;
                    GameManager.Instance.GameTimeOut();
                }
            }
            else
            {
                // Outside PLAY the gauge does not rise and the aura is hidden. It reappears on the
                // next PLAY frame below full.
                if (_uiAuraObject.activeSelf)
                {
                    _uiAura.Stop();
                    _uiAuraObject.SetActive(false);
                    _uiEyeBeam.SetActive(false);
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }

    public void PlayerDamaged(float damage)
    {
        if (GameManager.Instance._gameState != E.GAMESTATE.PLAY)
            return;

        // Damage counts only in PLAY. Decreases below are not clamped until the next PLAY frame.
        if (!Mathf.Approximately(damage, 0))
            _currentCP += damage;

    }

    public void DecreaseGaugeBeforeBoss()
    {
        _currentCP -= 0.15f;
    }

    public void DecreaseGauge(float num = 0.3f)
    {
        _currentCP -= num;
    }

    public void PlayerAttack()
    {
        // Attacks and kills also lower the gauge during JUMP, while damage counts only in PLAY.
        if ((GameManager.Instance._gameState != E.GAMESTATE.PLAY) && (GameManager.Instance._gameState != E.GAMESTATE.JUMP))
            return;

        _currentCP -= _attackCP;
    }

    public void PlayerKill(float killCP)
    {
        if ((GameManager.Instance._gameState != E.GAMESTATE.PLAY) && (GameManager.Instance._gameState != E.GAMESTATE.JUMP))
            return;

        _currentCP -= killCP;
    }
}

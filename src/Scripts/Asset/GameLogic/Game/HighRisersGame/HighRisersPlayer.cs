/*
 * Runs the player in a tower-climbing minigame. Each frame it moves the character sideways, turns
 * taps or the "w" key into short vertical jumps toward a target height, updates the height display
 * and pulls the camera upward. Trigger and collision callbacks react to tagged objects: ground
 * re-arms jumping, walls reverse direction, a pickup gives a timed boost, teleport pads run
 * chained transfer sequences, and the end marker plays a finishing animation before asking
 * HighRisersManager to advance. Falling 10 units below the camera switches to a parachute and
 * calls SetReturn, and Continue puts the player back above the camera. Most sequences are chained
 * through WaitToDoSomething delays and DOTween callbacks, and _isupdate pauses all per-frame work
 * while they run.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DragonBones;
/// <summary>
/// 高空攀爬
/// </summary>
public class HighRisersPlayer : MonoBehaviour
{
    [SerializeField]
    private float _playerspeed;//玩家速度
    /// <summary>
    /// Only Continue writes this, as the respawn point built from the camera's x and its y plus 5.
    /// </summary>
    private Vector3 _maxplayerhigh;//记录最高点
    private UnityArmatureComponent _playerDB;//动画控制
    [SerializeField]
    private ParticleSystem[] _texiao;//特效


    /// <summary>
    /// While true, Update runs the camera follow and the fall check. It is cleared when the
    /// parachute starts so that sequence fires once, and Continue sets it again.
    /// </summary>
    private bool _canFail = true;//是否为正常塔（false为跳伞）

    private bool _isupdate;//是否开始跳
    /// <summary>
    /// Allows one jump per landing: Jump clears it and ground contact sets it again.
    /// </summary>
    private bool _isjump = true;//是否允许跳
    /// <summary>
    /// Each jump adds Time.deltaTime * 5. Jump checks the value against 16 to decide how much
    /// background to add, and Update resets it to 1.5 once the tap combo decays.
    /// </summary>
    private float _force = 1.5f;//蓄力值（杯子里的白线）
    /// <summary>
    /// Jump sets this to 2 and Update lowers it by 5 per second, so the combo ends about 0.4 s
    /// after the last tap.
    /// </summary>
    private float _timeOnClick;//按住时间（跳远音效）
    /// <summary>
    /// Duration of the rise tween in Jump. It shrinks by deltaTime per jump while above 0.15, and
    /// Update resets it to 0.2, not to this starting 0.25.
    /// </summary>
    private float _jumpTime = 0.25f;//起跳时间
    [SerializeField]
    private AudioSource _run;//跑步的声音（跳远）


    private bool _notDestroyed = true;//结束重置
    [SerializeField]
    private GameObject _deliveryUpDB;//从下往上传送遮挡
    [SerializeField]
    private GameObject _deliveryDownDB;//从上往下遮挡
    private float _failHigh;
    /// <summary>
    /// Facing sign, +1 or -1. It multiplies the speed in SetPlayerSpeed and is written into
    /// localScale.x to mirror the sprite.
    /// </summary>
    private int _dir = 1;
    /// <summary>
    /// Debounce for ChangeDirection, which can be reached from both the trigger and the collision
    /// handler.
    /// </summary>
    private bool _canTurn = true;
    /// <summary>
    /// Only y is used: the height the next jump tweens to, kept 2.5 above the last ground touched.
    /// </summary>
    Vector3 _jumpPos;
    /// <summary>
    /// When true, landing on ground starts that platform's fade and removal after _droptime
    /// seconds.
    /// </summary>
    private bool _drop;//地板下降
    private float _droptime;
    /// <summary>
    /// Upper clamp for the y a teleport may place the player at.
    /// </summary>
    private float _maxHigh;//到顶了
    /// <summary>
    /// Toggled by "CameraFollowing " markers. When true, SetCamera also tracks the player
    /// horizontally.
    /// </summary>
    private bool _camerafollowing;
    /// <summary>
    /// True keeps the camera 4.2 units to the right of the player, false 4.2 units to the left.
    /// </summary>
    private bool _cameraDir;
    [SerializeField]
    private AudioSource _land;//拿到杯子变大变快的声音
    private float _deliveryTime;
    private float _maskDeliveryTime;
    void Start()
    {
        if (AudioManager.Instance.IsMuteEffect())
        {
            _run.gameObject.SetActive(false);
            _land.gameObject.SetActive(false);
        }
        // The first jump target is 2 units above the starting position.
        _jumpPos = transform.position + new Vector3(0, 2);
        _isupdate = true;
        Input.multiTouchEnabled = true;
        _playerDB = transform.GetChild(0).GetComponent<UnityArmatureComponent>();
        // Any completion on the player's armature restarts Run with playTimes 0, which loops it,
        // so a one-shot Jump2 returns to running.
        _playerDB.AddDBEventListener(EventObject.COMPLETE, OnRun);
    }
    private void OnRun(string type, EventObject eventObject)
    {
        _playerDB.animation.Play("Run", 0);
    }
    void Update()
    {
        if (!_isupdate)
            return;
        // The sign of _playerspeed sets the direction of travel.
        transform.position += Vector3.right * _playerspeed * Time.deltaTime;

        // Input is skipped while the pointer is over a UI hit, so pressing a button does not also
        // make the player jump.
        if (!CheckGuiRaycastObjects())
        {
            OnClick();
        }
        SetHighText();

        // Combo decay. After a tap _timeOnClick is 2 and reaches 0 after 0.4 s, then the block
        // below runs once. The changed pitch tells whether a combo is active, because every Jump
        // raises it.
        if (_timeOnClick > 0)
        {
            _timeOnClick -= Time.deltaTime * 5;
        }
        else
        {
            if (_land.pitch != 1)
            {
                _force = 1.5f;
                _playerDB.animation.timeScale = 1;
                _jumpTime = 0.2f;
                _land.pitch = 1;
            }

        }

        if (_canFail)
        {
            SetCamera();
            // Example: camera y 20 and player y 9.5 give 10.5, which is 10 or more and starts the
            // parachute.
            _failHigh = Camera.main.transform.position.y - transform.position.y;
            if (_failHigh >= 10)
            {
                _isupdate = false;
                _canFail = false;
                _run.Stop();
                AudioManager.Instance.PlayEffect("降落伞");
                Camera.main.transform.DOMove(transform.position - new Vector3(0, 0, 10), 0.5f);
                transform.GetChild(0).gameObject.SetActive(false);
                transform.Find("跳伞").gameObject.SetActive(true);
                // Velocity is cleared and gravity lowered so the parachute comes down slowly.
                GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                GetComponent<Rigidbody2D>().gravityScale = 0.5f;
                WaitToDoSomething.Instance.WaitForTimeToDo(1, () =>
                {
                    _run.Stop();
                    HighRisersManager.Instance.SetReturn();
                });

            }
        }
    }
    /// <summary>
    /// 继续 购买
    /// </summary>
    public void Continue()
    {
        // Re-arms the fall check that the parachute cleared.
        _canFail = true;
        transform.GetChild(0).gameObject.SetActive(true);
        transform.Find("跳伞").gameObject.SetActive(false);
        GetComponent<Rigidbody2D>().gravityScale = 2;
        AudioManager.Instance.PlayEffect("反弹1");
        AudioManager.Instance.PlayEffect("win");
        _camerafollowing = false;
        gameObject.SetActive(true);
        // The player reappears at the camera's x and 5 units above its centre.
        _maxplayerhigh.x = Camera.main.transform.position.x;
        _maxplayerhigh.y = Camera.main.transform.position.y + 5;
        transform.position = _maxplayerhigh;
        CreateTeXiao(transform.position, 1);
        HighRisersManager.Instance.Delivery(transform.position, 4);
        // For 0.5 s the collider is a trigger, so the upward launch at 8 units/s passes through
        // the platforms above.
        GetComponent<BoxCollider2D>().isTrigger = true;
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 8);
        WaitToDoSomething.Instance.WaitForTimeToDo(0.5f, () =>
        {
            GetComponent<BoxCollider2D>().isTrigger = false;
        });
        Camera.main.transform.DOMoveY(transform.position.y + 6.5f, 0.5f);
        // Time runs slightly slowed and Update stays paused for 0.5 s while the player settles.
        Time.timeScale = 0.9f;
        _isupdate = false;
        WaitToDoSomething.Instance.WaitForTimeToDo(0.5f, () =>
        {
            Time.timeScale = 1;
            _isupdate = true;

        });
    }
    /// <summary>
    /// 检测UI
    /// </summary>
    private bool CheckGuiRaycastObjects()
    {
        // Casts the current mouse position against UIObjectMask's GraphicRaycaster. Any hit counts
        // as being over UI.
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        List<RaycastResult> list = new List<RaycastResult>();
        UIObjectMask.Instance.GraphicRaycaster.Raycast(eventData, list);
        return list.Count > 0;
    }

    public void SetPlayerSpeed(float speed)
    {
        // Multiplying by _dir keeps the current facing when the speed changes.
        _playerspeed = speed * _dir;
    }
    /// <summary>
    /// 设置地板下降 判断是否结束游戏
    /// </summary>
    public void SetDrop(bool drop, float droptime, float maxHigh)
    {
        // _drop and _droptime are read by OnCollisionEnter2D, and _maxHigh by both teleport
        // methods.
        _drop = drop;
        _droptime = droptime;
        _maxHigh = maxHigh;
    }
    /// <summary>
    /// 设置高度
    /// </summary>
    private void SetHighText()
    {
        if (transform.position.y >= 0)
        {
            // 1.5 world units count as one display unit, so y 15 shows 10. Heights below 0 show 0.
            float height = transform.position.y / 1.5f;
            HighRisersManager.Instance.SetHighText(height);
        }
        else
        {
            HighRisersManager.Instance.SetHighText(0);
        }
    }
    private void OnClick()
    {
        // Holding "w" calls Jump every frame, but _isjump limits it to one jump per landing. A
        // mouse press and a touch in the same frame still produce only one jump.
        if (Input.GetMouseButtonDown(0) || Input.GetKey("w"))
        {
            Jump(Input.mousePosition);
        }
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Jump(Input.GetTouch(i).position);
                }
            }
        }
    }
    /// <summary>
    /// 设置相机
    /// </summary>
    private void SetCamera()
    {
        if (transform.position.y > 0)
        {
            // The camera only moves upward, easing toward 6 units above the player. The factor 0.2
            // * dt * 20 = 4 * dt closes about 1/15 of the gap per frame at 60 fps.
            if (transform.position.y + 6 > Camera.main.transform.position.y)
            {
                Vector3 pos = Camera.main.transform.position;
                pos.y = Mathf.Lerp(pos.y, transform.position.y + 6, 0.2f * Time.deltaTime * 20);
                Camera.main.transform.position = pos;
            }
        }
        if (_camerafollowing)
        {
            Vector3 pos = Camera.main.transform.position;
            if (_cameraDir)
            {
                // Horizontal easing uses 2 * dt, half the vertical rate.
                pos.x = Mathf.Lerp(pos.x, transform.position.x + 4.2f, 0.2f * Time.deltaTime * 10);
            }
            else
            {
                pos.x = Mathf.Lerp(pos.x, transform.position.x - 4.2f, 0.2f * Time.deltaTime * 10);
            }
            Camera.main.transform.position = pos;
        }

    }
    /// <summary>
    /// 跳
    /// </summary>
    /// <param name="pos"></param>
    private void Jump(Vector3 pos)
    {
        if (_isjump)
        {
            _run.Stop();
            _playerDB.animation.Play("Jump2", 1);
            ParticleSystem texiao = Instantiate(_texiao[2]);
            // Adding z 10 places the tap effect 10 units in front of the camera. Parenting it to
            // the camera keeps it fixed on screen.
            texiao.transform.position = Camera.main.ScreenToWorldPoint(pos + new Vector3(0, 0, 10));
            texiao.transform.parent = Camera.main.transform;
            texiao.Play();
            Destroy(texiao.gameObject, 3);
            // Each tap in a combo refreshes the decay timer, raises the sound pitch and _force,
            // and until _jumpTime reaches 0.15 it speeds up the animation and shortens the rise.
            _timeOnClick = 2;
            _land.Play();
            _land.pitch += Time.deltaTime * 2;
            _force += Time.deltaTime * 5;
            if (_jumpTime > 0.15f)
            {
                _playerDB.animation.timeScale += Time.deltaTime;
                _jumpTime -= Time.deltaTime;
            }
            _isjump = false;
            // The collider is a trigger during the rise so the player passes up through platforms.
            // The tween's onComplete makes it solid again.
            GetComponent<BoxCollider2D>().isTrigger = true;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            transform.DOMoveY(_jumpPos.y, _jumpTime).SetEase(Ease.Linear).onComplete = delegate
            {
                GetComponent<BoxCollider2D>().isTrigger = false;
            };
            // Background is added only while the camera is not following horizontally, and twice
            // when _force is above 16.
            if (!_camerafollowing)
            {
                HighRisersManager.Instance.AddBGLength(transform.position.y);
                if (_force > 16)
                {
                    HighRisersManager.Instance.AddBGLength(transform.position.y);
                }
            }
        }
    }
    /// <summary>
    /// Downward teleport. The player shrinks, moves 17 * dir units, is clamped between -2.8 and
    /// _maxHigh, then is launched. The camera springs to the player, and afterwards Update resumes
    /// with a new jump target.
    /// </summary>
    private void Delivery(int dir)
    {
        _run.Stop();
        _camerafollowing = false;
        GetComponent<BoxCollider2D>().enabled = false;
        _isupdate = false;
        Time.timeScale = 0.2f;
        transform.GetChild(0).DOScale(0, 0.2f);
        WaitToDoSomething.Instance.WaitForTimeToDo(0.2f, () =>
        {
            // Clamping resets x and z as well. Example: y 5 with dir -1 gives -12, which becomes
            // (0, -2.8, 0).
            transform.position += new Vector3(0, 17, 0) * dir;
            if (transform.position.y < -2.8f)
            {
                transform.position = new Vector3(0, -2.8f, 0);
            }
            if (transform.position.y > _maxHigh)
            {
                transform.position = new Vector3(0, _maxHigh, 0);
            }
            GetComponent<BoxCollider2D>().isTrigger = true;
            WaitToDoSomething.Instance.WaitForTimeToDo(0.2f, () =>
            {
                HighRisersManager.Instance.Delivery(transform.position, 2);
                Time.timeScale = 0.3f;
                // Upward launches go faster and keep the collider off longer (0.3 s) than downward
                // ones (0.1 s), so the player can clear platforms on the way up.
                if (dir > 0)
                {
                    _deliveryTime = 0.3f;
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, 16);
                }
                else
                {
                    _deliveryTime = 0.1f;
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5);
                }
                WaitToDoSomething.Instance.WaitForTimeToDo(_deliveryTime, () =>
                {
                    transform.GetChild(0).DOScale(0.45f, 0.3f);
                    GetComponent<BoxCollider2D>().enabled = true;
                    GetComponent<BoxCollider2D>().isTrigger = false;
                });
                CreateTeXiao(transform.position, 0);
                AudioManager.Instance.PlayEffect("反弹1");
                Camera.main.transform.DOMove(transform.position + new Vector3(0, 6.5f, -10), 0.5f).SetEase(Ease.OutElastic).onComplete = delegate
                {
                    _jumpPos.y = transform.position.y + 2.5f;
                    _camerafollowing = false;
                    _isupdate = true;
                    Time.timeScale = 1;
                };
            });
        });
    }
    /// <summary>
    /// Masked teleport. The player is hidden while _mask fades to 0.7, then reappears 20 * dir
    /// units away with the same clamping as Delivery. Time is slowed to 0.6 and the camera snaps to
    /// the player, and control returns after 1.2 s.
    /// </summary>
    private void DeliveryBehindMask(int dir)
    {
        _isupdate = false;
        _run.Stop();
        _camerafollowing = false;
        GetComponent<BoxCollider2D>().enabled = false;
        gameObject.SetActive(false);
        _mask.DOFade(0.7f, 0.7f).onComplete = delegate
        {
            gameObject.SetActive(true);
            _mask.DOFade(0, 1).SetEase(Ease.InCubic);
            transform.position += new Vector3(0, 20, 0) * dir;
            if (transform.position.y < -2.8f)
            {
                transform.position = new Vector3(0, -2.8f, 0);
            }
            if (transform.position.y > _maxHigh)
            {
                transform.position = new Vector3(0, _maxHigh, 0);
            }
            GetComponent<BoxCollider2D>().isTrigger = true;
            WaitToDoSomething.Instance.WaitForTimeToDo(0.2f, () =>
            {
                HighRisersManager.Instance.Delivery(transform.position, 4);
                Time.timeScale = 0.6f;
                if (dir > 0)
                {
                    _maskDeliveryTime = 0.5f;
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, 8);
                }
                else
                {
                    _maskDeliveryTime = 0.1f;
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5);
                }
                WaitToDoSomething.Instance.WaitForTimeToDo(_maskDeliveryTime, () =>
                {
                    GetComponent<BoxCollider2D>().enabled = true;
                    GetComponent<BoxCollider2D>().isTrigger = false;
                });
                WaitToDoSomething.Instance.WaitForTimeToDo(1.2f, () =>
                {
                    // The player may be destroyed during the 1.2 s wait. Unity's null check on a
                    // destroyed object stops the callback from touching it.
                    if (this == null) return;
                    _jumpPos.y = transform.position.y + 2.5f;
                    _isupdate = true;
                    Time.timeScale = 1;
                    _camerafollowing = false;
                });
                CreateTeXiao(transform.position, 1);
                AudioManager.Instance.PlayEffect("反弹1");
                AudioManager.Instance.PlayEffect("win");
                Camera.main.transform.position = transform.position + new Vector3(0, 6.5f, -10);
            });
        };
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ground ")
        {

        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // At the end marker the camera centres on the player and the armature is swapped for
        // _endDB. Transform plays once, then FlyIdle loops and the marker's first child particle
        // plays at the player. SetNext follows after 4 s, and a static body keeps the player in
        // place.
        if (collision.tag == "End")
        {
            Camera.main.transform.DOMove(transform.position - new Vector3(0, 0, 10), 1);
            Camera.main.DOFieldOfView(60, 2);
            _playerDB.gameObject.SetActive(false);
            _endDB.gameObject.SetActive(true);
            _endDB.animation.Play("Transform", 1);
            AudioManager.Instance.PlayEffect("变身 1");
            WaitToDoSomething.Instance.WaitForTimeToDo(_endDB.animation.lastAnimationState.totalTime, () =>
            {
                _endDB.animation.Play("FlyIdle", 0);
                collision.transform.GetChild(0).transform.position = transform.position;
                collision.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
            });
            AudioManager.Instance.PlayEffect("拿到奖牌");
            WaitToDoSomething.Instance.WaitForTimeToDo(4, () =>
            {
                HighRisersManager.Instance.SetNext();
            });
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            _isupdate = false;
        }
        // The pickup is consumed. For 5 s _force is set to 3 and child 1's particle plays, and
        // _notDestroyed keeps the delayed reset from running after the player is destroyed.
        if (collision.tag == "Multistage")
        {
            Destroy(collision.gameObject);
            _force = 3;
            transform.GetChild(1).GetComponent<ParticleSystem>().Play();
            WaitToDoSomething.Instance.WaitForTimeToDo(5, () =>
            {
                if (_notDestroyed)
                {
                    transform.GetChild(1).GetComponent<ParticleSystem>().Stop();
                    _force = 1.5f;
                }
            });
        }
        // The overlay slides in and plays Idle once. Afterwards it slides out to x 15 and is
        // parked hidden at x -15 for the next use. The pad is destroyed so it triggers only once,
        // and the masked transfer upward starts.
        if (collision.tag == "DeliveryUp")
        {
            _deliveryUpDB.gameObject.SetActive(true);
            _deliveryUpDB.transform.DOLocalMove(new Vector3(0, 0, 7), 0.5f);
            UnityArmatureComponent deliveryDB = _deliveryUpDB.transform.GetComponentInChildren<UnityArmatureComponent>();
            deliveryDB.animation.Play("Idle", 1);
            WaitToDoSomething.Instance.WaitForTimeToDo(deliveryDB.animation.lastAnimationState.totalTime, () =>
            {
                _deliveryUpDB.transform.DOLocalMove(new Vector3(15, 0, 10), 0.5f)
                .onComplete = delegate { _deliveryUpDB.transform.localPosition = new Vector3(-15, 0); _deliveryUpDB.gameObject.SetActive(false); };
            });
            transform.DOMove(collision.transform.position, 0.1f);
            CreateTeXiao(collision.transform.position, 1);
            AudioManager.Instance.PlayEffect("反弹1");
            AudioManager.Instance.PlayEffect("win");

            Destroy(collision.gameObject);
            DeliveryBehindMask(1);
        }
        // Same overlay handling as DeliveryUp, but with Idle3 and a faster slide-in, followed by
        // the downward Delivery.
        if (collision.tag == "DeliveryDown")
        {
            _deliveryDownDB.gameObject.SetActive(true);
            _deliveryDownDB.transform.DOLocalMove(new Vector3(-0.5f, 0, 7), 0.1f);
            UnityArmatureComponent deliveryDB = _deliveryDownDB.transform.GetComponentInChildren<UnityArmatureComponent>();
            deliveryDB.animation.Play("Idle3", 1);
            WaitToDoSomething.Instance.WaitForTimeToDo(deliveryDB.animation.lastAnimationState.totalTime, () =>
            {
                _deliveryDownDB.transform.DOLocalMove(new Vector3(15, 0, 10), 0.5f)
                .onComplete = delegate { _deliveryDownDB.transform.localPosition = new Vector3(-15, 0); _deliveryDownDB.gameObject.SetActive(false); };
            });
            transform.DOMove(collision.transform.position, 0.1f);
            CreateTeXiao(collision.transform.position, 0);
            AudioManager.Instance.PlayEffect("向下传送");
            AudioManager.Instance.PlayEffect("反弹1");

            Destroy(collision.gameObject);
            Delivery(-1);
        }


        if (collision.gameObject.tag == "Wall")
        {
            ChangeDirection();

        }

        // The tag includes a trailing space and must match exactly as written. This trigger path
        // re-arms jumping without the run sound.
        if (collision.gameObject.tag == "Ground ")
        {
            _isjump = true;
            _jumpPos.y = collision.gameObject.transform.position.y + 2.5f;
        }
        // Each marker flips horizontal following on or off and is destroyed. Its side of the
        // player sets the direction. When following ends, the camera eases over 1 s to 3.6 units
        // right or 7.1 units left of the player.
        if (collision.tag == "CameraFollowing ")
        {
            _camerafollowing = !_camerafollowing;
            if (collision.transform.position.x > transform.position.x)
            {
                _cameraDir = true;
            }
            else
            {
                _cameraDir = false;
            }
            if (_camerafollowing == false)
            {
                if (_cameraDir)
                {
                    Camera.main.transform.DOMoveX(transform.position.x + 3.6f, 1);
                }
                else
                {
                    Camera.main.transform.DOMoveX(transform.position.x - 7.1f, 1);
                }
            }
            Destroy(collision.gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Wall")
        {
            ChangeDirection();
        }
        // A landing plays the run sound, re-arms jumping and sets the next jump target 2.5 above
        // the platform.
        if (collision.gameObject.tag == "Ground ")
        {
            _run.Play();
            _isjump = true;
            _jumpPos.y = collision.gameObject.transform.position.y + 2.5f;
            if (_drop)
            {
                // Platforms named "铁" are exempt from crumbling.
                if (collision.gameObject.name == "铁")
                {
                    return;
                }
                // A short camera shake whose onComplete resets rotation to identity.
                Camera.main.transform.DOPunchRotation(new Vector3(0.3f, 0, 0), 0.1f, 10, 1).onComplete = delegate
                {
                    Camera.main.transform.rotation = Quaternion.Euler(Vector3.zero);
                };
                // Only platforms with x scale of 1 or more get the fragment effect. Every
                // non-exempt platform then blinks in a loop until it is destroyed after _droptime.
                if (collision.transform.localScale.x >= 1)
                {
                    ParticleSystem fragment = Instantiate(_fragmentTexiao);
                    fragment.transform.parent = collision.transform;
                    fragment.transform.localPosition = new Vector3(0, -0.2f, 0);
                }
                collision.gameObject.GetComponent<SpriteRenderer>().DOFade(0.5f, 0.5f).SetLoops(-1);
                Destroy(collision.gameObject, _droptime);
            }
        }

    }
    /// <summary>
    /// 转弯
    /// </summary>
    private void ChangeDirection()
    {
        // Flips _dir and _playerspeed together and mirrors the sprite through localScale.x.
        // _canTurn blocks another flip for 0.3 s.
        if (_canTurn)
        {
            _canTurn = false;
            _playerDB.animation.Play("Jump2", 1);
            AudioManager.Instance.PlayEffect("kick");
            _dir *= -1;
            _playerspeed *= -1;
            transform.localScale = new Vector3(_dir, 1, 1);
            WaitToDoSomething.Instance.WaitForTimeToDo(0.3f, () =>
            {
                _canTurn = true;
            });
        }
    }
    /// <summary>
    /// 创建粒子效果
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="species"></param>
    private void CreateTeXiao(Vector3 pos, int species)
    {
        // species indexes _texiao. Jump uses index 2 and the other effects use 0 or 1. Each
        // instance removes itself after 3 s.
        ParticleSystem texiao = Instantiate(_texiao[species]);
        texiao.transform.position = pos;
        texiao.Play();
        Destroy(texiao.gameObject, 3);
    }
    private void OnDestroy()
    {
        // Tells the pending Multistage callback not to touch this object.
        _notDestroyed = false;
    }
    [SerializeField]
    private SpriteRenderer _mask;
    [SerializeField]
    private UnityArmatureComponent _endDB;
    [SerializeField]
    private ParticleSystem _fragmentTexiao;
}

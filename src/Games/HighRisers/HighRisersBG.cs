using System;
using DG.Tweening;
using UnityEngine;

public class HighRisersBG : MonoBehaviour
{

    [SerializeField]
    private GameObject[] _walls;

    [SerializeField]
    private GameObject _end;

    [SerializeField]
    private int _bglength;

    private float _bgY;

    private float _bgX;

    private int _ran;

    private bool _fault;

    private int _hith;

    [SerializeField]
    private Sprite[] _decorates;

    private GameObject _child;

    private bool _isEnd;

    [SerializeField]
    private GameObject[] _prop;

    private bool _propbool;
    
    private float _endY = 50;
    void Start()
    {

        StartAddLength(0f, 4.5f, -1);
    }

    public void StartAddLength(float x, float y,int safety)
    {
        _isEnd = false;
        _bgY = y;
        _bgX = x;
        for (int i = 0; i < _bglength; i++)
        {
            if (i == safety)
            {
                _ran = 0;
            }
            AddLength(false, 0);
        }
    }

    public void DesChild()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    public void SetFault(bool fault)
    {
        _fault = fault;
        _propbool = fault;
    }

    public void AddLength(bool b, float playerY)
    {

        if (_fault && b)
        {
            if (UnityEngine.Random.Range(0, 10) >= 9)
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    _ran = UnityEngine.Random.Range(4, 6);
                }
                else
                {
                    _ran = UnityEngine.Random.Range(6, 9);
                }
            }


        }

        if (transform.childCount < 30 && !_isEnd)
        {
            if (_bgY > _endY)
            {
                _isEnd = true;
                GameObject end = Instantiate(_end);
                end.transform.parent = transform;
                end.transform.localPosition += new Vector3(_bgX, _bgY,0);
                return;
            }
            else
            {
                GameObject goj = Instantiate(_walls[_ran]);
                
                if (UnityEngine.Random.Range(0,3) == 0)
                {
                    GameObject dej = new GameObject("decorates");
                    SpriteRenderer sprite = dej.AddComponent<SpriteRenderer>();
                    sprite.sprite = _decorates[UnityEngine.Random.Range(0, _decorates.Length)];
                    sprite.sortingOrder = 11;
                    dej.transform.parent = goj.transform;
                    dej.transform.localPosition = new Vector3( UnityEngine.Random.Range(-3.5f,3.5f),0f);
                    sprite.DOFade(0.5f,0.1f);

                }

                Prop();
                goj.transform.parent = transform;
                goj.transform.localPosition += new Vector3(_bgX, _bgY,0);

                if (_ran >= 4)
                {
                    b = false;
                    switch (_ran)
                    {
                        case 4:
                            _bgY += 6f;
                            _bgX += -24.9f;
                            break;
                        case 5:
                            _bgY += 10.5f;
                            _bgX += 29.3f;
                            break;
                        case 6:
                            _bgY += 9;
                            break;
                        case 7:
                            _bgY += 12;
                            break;
                        case 8:
                            _bgY += 12;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    _bgY += 1.5f;
                }
            
                int ran;
                do
                {
                    ran = UnityEngine.Random.Range(1,4); 
                } while (_ran == ran);

                _ran = ran;
                _hith++;

                if (_hith % 10 == 0)
                {
                    _ran = 0;
                }
            }
        }

        if (b)
        {
            Transform child = transform.GetChild(0);

            if (playerY - child.position.y >= 20)
            {
                if (_child != null)
                {
                    Destroy(_child.gameObject);
                    child = transform.GetChild(1);
                }

                _child = child.gameObject;
            }
        }

    }



    public void SetEnd(float endY)
    {
        _endY = endY;
    }

    public void Delivery(Vector3 playerpos, int x)
    {
         _hith = 0;
         DesChild();
         _bglength = 30;
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.2f, () =>
        {
            _ran = UnityEngine.Random.Range(1, 4);
            StartAddLength(playerpos.x, playerpos.y - 2, x);
        });
    }

    private void Prop()
    {
        if (_propbool)
        {
            int pro = UnityEngine.Random.Range(0,100);

            if (pro < 10)
            {
                int i = UnityEngine.Random.Range(-2, 2);
                if (transform.childCount >= 25)
                {
                    Vector3 pos = transform.GetChild(UnityEngine.Random.Range(19, 25)).position + new Vector3(i,0,0);
                    GameObject game = Instantiate(_prop[UnityEngine.Random.Range(0,_prop.Length)]);
                    game.transform.position = pos;
                }
                
            }
        }
    }

    void Update()
    {
    }
}

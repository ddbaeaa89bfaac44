/*
 * Builds a climbing tower from wall prefabs, parenting each new piece to this object at a running
 * (_bgX, _bgY) point that rises after every piece. Once that height passes a limit, an end piece
 * is placed instead of a wall. StartAddLength lays an initial batch. Each later climb call to
 * AddLength adds one piece, picks the next wall kind at random and marks or destroys old pieces
 * far below the player. Delivery clears every child and rebuilds from the player's position after
 * a short delay. SetFault turns on the special walls and props, and SetEnd sets the height limit.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class HighRisersBG : MonoBehaviour
{

    /// <summary>
    /// Indexed by _wallIndex: 0 is forced at the safety slot and after every tenth wall, 1 to 3 are
    /// the normal kinds, and 4 to 8 are picked only by the fault roll.
    /// </summary>
    [SerializeField]
    private GameObject[] _walls;

    [SerializeField]
    private GameObject _end;

    [SerializeField]
    private int _bglength;

    private float _bgY;

    private float _bgX;

    private int _wallIndex;

    private bool _fault;

    /// <summary>
    /// Walls placed since the last Delivery; each multiple of 10 forces index 0 for the next piece.
    /// </summary>
    private int _wallCount;

    [SerializeField]
    private Sprite[] _decorates;

    /// <summary>
    /// Child marked on an earlier climb call; it is destroyed the next time the player is 20 units
    /// above the first child.
    /// </summary>
    private GameObject _child;

    /// <summary>
    /// Set once the end piece is placed and cleared only by StartAddLength, so no piece is added
    /// after the end.
    /// </summary>
    private bool _isEnd;

    [SerializeField]
    private GameObject[] _prop;

    private bool _isAddProp;
    
    /// <summary>
    /// Height past which the end piece replaces a wall; 50 until SetEnd changes it.
    /// </summary>
    private float _endY = 50;
    void Start()
    {

        // A safety of -1 never matches a loop index, so the current _wallIndex is kept.
        StartAddLength(0f, 4.5f, -1);
    }

    /// <summary>
    /// Calls AddLength _bglength times without climbing, so the fault roll and trimming are
    /// skipped. For example, safety 2 makes the third piece use prefab 0.
    /// </summary>
    public void StartAddLength(float x, float y,int safety)
    {
        _isEnd = false;
        _bgY = y;
        _bgX = x;
        for (int i = 0; i < _bglength; i++)
        {
            if (i == safety)
            {
                _wallIndex = 0;
            }
            AddLength(false, 0);
        }
    }

    public void DesChild()
    {
        // Destroy is deferred to the end of the frame, so childCount stays the same while this
        // loop runs and every child is queued.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    public void SetFault(bool fault)
    {
        _fault = fault;
        _isAddProp = fault;
    }

    public void AddLength(bool isClimb, float playerY)
    {

        // Random.Range(0,10) gives 0 to 9, so the roll passes one time in ten. A pass picks index
        // 4 or 5 half the time and 6, 7 or 8 otherwise.
        if (_fault && isClimb)
        {
            if (UnityEngine.Random.Range(0, 10) >= 9)
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    _wallIndex = UnityEngine.Random.Range(4, 6);
                }
                else
                {
                    _wallIndex = UnityEngine.Random.Range(6, 9);
                }
            }


        }

        if (transform.childCount < 30 && !_isEnd)
        {
            // Returns right after placing the end piece, so trimming is skipped on this call.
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
                GameObject wall = Instantiate(_walls[_wallIndex]);
                
                // Roughly one wall in three gets a decoration at a random x within 3.5 of the wall
                // centre, fading to half alpha over 0.1 s.
                if (UnityEngine.Random.Range(0,3) == 0)
                {
                    GameObject decorate = new GameObject("decorates");
                    SpriteRenderer decorateRenderer = decorate.AddComponent<SpriteRenderer>();
                    decorateRenderer.sprite = _decorates[UnityEngine.Random.Range(0, _decorates.Length)];
                    decorateRenderer.sortingOrder = 11;
                    decorate.transform.parent = wall.transform;
                    decorate.transform.localPosition = new Vector3( UnityEngine.Random.Range(-3.5f,3.5f),0f);
                    decorateRenderer.DOFade(0.5f,0.1f);

                }

                // Runs before the new wall is parented, so the child indexes Prop samples leave
                // this wall out.
                Prop();
                wall.transform.parent = transform;
                wall.transform.localPosition += new Vector3(_bgX, _bgY,0);

                if (_wallIndex >= 4)
                {
                    // Special walls clear isClimb, so no trimming happens on the call that places
                    // them. Offsets: 4 goes up 6 and left 24.9, 5 goes up 10.5 and right 29.3, 6
                    // goes up 9, and 7 and 8 go up 12. Normal walls rise 1.5.
                    isClimb = false;
                    switch (_wallIndex)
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
            
                int nextWallIndex;
                // Rerolls until the kind differs, so two normal walls in a row never match. After
                // index 0 or a special wall, any of 1 to 3 may follow.
                do
                {
                    nextWallIndex = UnityEngine.Random.Range(1,4); 
                } while (_wallIndex == nextWallIndex);

                _wallIndex = nextWallIndex;
                _wallCount++;

                if (_wallCount % 10 == 0)
                {
                    _wallIndex = 0;
                }
            }
        }

        if (isClimb)
        {
            // If no child is marked yet, the first child is only marked. Otherwise the marked one
            // is destroyed and the second child is marked in its place.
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

    /// <summary>
    /// The 0.2 s wait lets the deferred destroys finish, so the 30-child cap counts only the new
    /// pieces. The rebuild starts 2 units below the player, with the safety slot forced to prefab
    /// 0.
    /// </summary>
    public void Delivery(Vector3 playerpos, int safety)
    {
         _wallCount = 0;
         DesChild();
         _bglength = 30;
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.2f, () =>
        {
            _wallIndex = UnityEngine.Random.Range(1, 4);
            StartAddLength(playerpos.x, playerpos.y - 2, safety);
        });
    }

    /// <summary>
    /// Only when props are enabled, with a 10 percent chance, and only once there are at least 25
    /// children. The prop goes at a random child from 19 to 24, shifted by an integer from -2 to 1.
    /// It is not parented here, so DesChild leaves it in place.
    /// </summary>
    private void Prop()
    {
        if (_isAddProp)
        {
            int chance = UnityEngine.Random.Range(0,100);

            if (chance < 10)
            {
                int offsetX = UnityEngine.Random.Range(-2, 2);
                if (transform.childCount >= 25)
                {
                    Vector3 pos = transform.GetChild(UnityEngine.Random.Range(19, 25)).position + new Vector3(offsetX,0,0);
                    GameObject prop = Instantiate(_prop[UnityEngine.Random.Range(0,_prop.Length)]);
                    prop.transform.position = pos;
                }
                
            }
        }
    }

    void Update()
    {
    }
}

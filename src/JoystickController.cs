using System;
using UnityEngine;

public class JoystickController : MonoBehaviour
{
    // for Singleton
    private static JoystickController _instance;


    /// <summary>
    /// 이동용 조이스틱
    /// </summary>
    public UIJoystick moveJoystick;

    /// <summary>
    /// 방향용 조이스틱
    /// </summary>
    public UIJoystick directionJoystick;

    /// <summary>
    /// 타겟 태그명
    /// </summary>
    public string targetTagName;

    private Transform cameraTransform;
    private PlayerCharacter playerCharacter; // joystickController를 통해 조작할 캐릭터 변수
    private PlayerController playerController; // 캐릭터를 움직이는 컨트롤러
    private Vector3 initOffsetToPlayer; // 캐릭터 위치에서 카메라위치 초기 오프셋
    private Vector3 cameraMoveVelocity; // 카메라 이동속도.
    private Vector3 cameraRotateVelocity; // 카메라 회전속도.
    private Vector3 standardRotate;       // 기본 카메라각도.
    private Vector3 limitRotate;          // 카메라의 최대 회전각도.
    float standardDistance;               // 캐릭터와 카메라의 기본 거리.

    /// <summary>
    /// Found lazily on first access and cached from then on.
    /// </summary>
    public static JoystickController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<JoystickController>();
            }

            return _instance;
        }
    }

    public bool isAttack
    {
        get;
        set;
    }

    public bool isPause
    {
        get;
        set;
    }

    void Start()
    {
        isAttack = false;

        // 카메라는 게임이 시작되는 순간 타겟(캐릭터)의 위치에서 이미 세팅된 오프셋만큼 떨어진 곳에 위치한다.
        var targetTransform = PlayerMgr.Instance.transform;
        cameraTransform = Camera.main.transform;

        // 카메라 위치 셋팅.
        initOffsetToPlayer = cameraTransform.position - targetTransform.position;

        // 카메라 회전각 셋팅.
        standardRotate = limitRotate = cameraTransform.eulerAngles;
        limitRotate.x = 75f;


        // 초기 카메라와 캐릭터의 위치저장. (y축 성분은 빼고)
        var pos1 = targetTransform.position;
        pos1.y = 0f;
        var pos2 = cameraTransform.position;
        pos2.y = 0f;

        // 초기 카메라와 캐릭터의 위치 간 길이 저장.
        standardDistance = (pos1 - pos2).magnitude;
    }

    void Update()
    {
        // 캐릭터나 컨트롤러를 넣지 않았다면 꺼버린다 = 널처리.
        if (playerController == null)
        {
            return;
        }

        var moveVector = new Vector3(moveJoystick.Position.x, 0f, moveJoystick.Position.y);
        var directionVector = new Vector3(directionJoystick.Position.x, 0f, directionJoystick.Position.y);

        // Any off-centre aim stick counts as an attack request.
        isAttack = directionVector != Vector3.zero;

        // 카메라에 넘겨주는 추가적인 위치값 계산.
        Vector3 cameraAdjustmentVector = cameraTransform.TransformDirection(new Vector3(directionVector.x, 0f, directionVector.z > 0f ? directionVector.z * 3.5f : directionVector.z));
        cameraAdjustmentVector *= 2;
        // Flattened so camera tilt never raises or lowers the view target.
        cameraAdjustmentVector.y = 0.0f;


        // 각은 조이스틱 위치 ... RIGHT origin and counterclockwise
        directionVector = cameraTransform.TransformDirection(directionVector);
        directionVector.y = 0f;
        // Only stick angle matters from here. A zero vector stays zero.
        directionVector.Normalize();

        // FORWARD origin and clockwise
        moveVector = cameraTransform.TransformDirection(moveVector);
        moveVector.y = 0f;
        moveVector.Normalize();

        // 이동할 때 캐릭터 이동에 가해질 수치
        var speedWeight = moveJoystick.Position.magnitude;

        if (playerCharacter.isDead)
        {
            moveVector = Vector3.zero;
            directionVector = Vector3.zero;
            speedWeight = 0f;
            isAttack = false;
        }

        // While paused, the character gets no input, but the camera below keeps following.
        if (!isPause)
        {
            playerController.Move(moveVector, speedWeight);
            playerController.Direction(directionVector);
            isAttack = playerController.Attack(isAttack);
        }

        // 카메라 보정처리.
        CameraUpdate(cameraAdjustmentVector);
    }

    void CameraUpdate(Vector3 cameraAdjustmentVector)
    {
        // 카메라가 바라봐야될 위치를 계산하여 넘겨주는데, 보정된 위치를 넘겨준다.
        var desirePosition = playerController.transform.position + initOffsetToPlayer + cameraAdjustmentVector;
        // Eases to the target over roughly 0.2 s.
        cameraTransform.position = Vector3.SmoothDamp(cameraTransform.position, desirePosition, ref cameraMoveVelocity, 0.2f);
    }

    public void SetPlayer(PlayerCharacter player)
    {
        // Null is ignored. The previous player is stopped before control moves to the new one.
        if (player != null)
        {
            if (playerCharacter != null)
            {
                isAttack = false;
                playerController.Move(Vector3.zero, 0);
                playerController.Direction(Vector3.zero);
                playerController.Attack(isAttack);
            }
            playerCharacter = player;
            playerController = player.GetComponent<PlayerController>();
        }
    }
}

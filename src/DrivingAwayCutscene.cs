using UnityEngine;

/// <summary>
/// Two-second cutscene in which the driver walks from the player's door to the door of the vehicle
/// under the target, then hands over to DrivingAway.
/// </summary>
public class DrivingAwayCutscene : LevelState
{

    #region Fields

    private Transform _player;
    private Transform _target;
    /// <summary>
    /// Персонаж, который выходит из кабины транспорта игрока
    /// </summary>
    private GameObject _character;
    /// <summary>
    /// Таймер для всей катсцены
    /// </summary>
    private Timer _cutsceneTimer;
    /// <summary>
    /// Выполнена ли катсцена
    /// </summary>
    private bool _complete;

    #endregion

    /// <summary>
    /// Конструктор состояния катсцены
    /// </summary>
    /// <param name="input">Класс игрового менеджера</param>
    public DrivingAwayCutscene(GameManager input)
    {
        _player = input.player;
        _target = input.target;

        // Принудительное выключение отображения статистики игровых моментов
        input.ShowEmptyScreen();

        // Установки таймера окончания катсцены и его запуск
        SetUpCutsceneTimer();

        PlaceIdleCharacter();

        SetUpCamera(input.target);
    }

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Обработка состояния катсцены
    /// </summary>
    /// <param name="input">Ссылка на игровой менеджер</param>
    /// <returns>Следующее состояние, после окончании периода катсцены - состояние игры</returns>
    public override LevelState UpdateState(GameManager input)
    {
        // DrivingAway is constructed before Dispose, while the vehicles are still in place,
        // because its constructor picks the new player from the target's children.
        if (_complete)
        {
            // Отключение эффекта подпрыгивания игрока
            input.player.GetComponent<Rigidbody>().AddForce(Vector3.up * -100);

            LevelState goNext = new DrivingAway(input);
            Dispose();
            return goNext;
        }

        _cutsceneTimer.Tick();
        return this;
    }

    #region Cutscene Configurations Methods

    private void SetUpCutsceneTimer()
    {
        _cutsceneTimer = new Timer();
        _cutsceneTimer.onTimeUp += CutsceneEnd;
        // A limit of 2 matches the iTween "time" of 2 below, so the walk ends as the timer fires.
        _cutsceneTimer.SetTimeLimit = 2;
        _cutsceneTimer.StartTimer();
    }

    /// <summary>
    /// Создание двигающего персонажа на катсцене (выходит из транспорта и идет в транспорт игрока)
    /// </summary>
    private void PlaceIdleCharacter()
    {
        // Precondition: both the player and one Drivetrain child of the target carry a Truck with
        // a driverDoor; destinationDoor is dereferenced below without a null check.
        Vector3 playerDoor = _player.GetComponent<Truck>().driverDoor.position;
        Transform destinationDoor = null;

        // Поиск Transform персонажа выходящего из транспорта
        for (int i = 0; i < _target.childCount; i++)
        {
            Transform child = _target.GetChild(i);
            if (child.GetComponent<Drivetrain>() != null)
            {
                destinationDoor = child.GetComponent<Truck>().driverDoor;
                break;
            }
        }

        // Выравнивание позиции выходящего персонажа по высоте коллайдера (PivotPoint контакта риг-персонажа и земли)
        Vector3 downHit = Vector3.zero;
        Ray downRay = new Ray(playerDoor, Vector3.down);
        RaycastHit hit;
        // The ray looks 10 units down from the player's door. If nothing is hit, downHit stays
        // zero and the door's height becomes 0.
        if (Physics.Raycast(downRay, out hit, 10))
        {
            downHit = hit.point;
        }
        // This moves the destination door transform itself down to ground height, so the walk
        // stays on the ground.
        destinationDoor.position = new Vector3(destinationDoor.position.x, downHit.y, destinationDoor.position.z);

        _character = _player.GetComponent<Truck>().driver;

        // Перемещение персонажа на место перед транспортом и вызов скрипта DriverBehavior по перемещению
        _character.transform.position = playerDoor;
        _character.GetComponent<DriverBehavior>().SetSpeed(1);
        _character.transform.LookAt(destinationDoor);
        // The driver walks linearly to the destination door over 2 seconds while facing it.
        iTween.MoveTo(_character, iTween.Hash(
            "position", destinationDoor,
            "time", 2,
            "easeType", iTween.EaseType.linear
        ));
    }

    /// <summary>
    /// Окончание катсцены - сброс таймера катсцены и атрибута Complete
    /// </summary>
    private void CutsceneEnd()
    {
        _complete = true;
        _cutsceneTimer.Reset();
        // Уничтожение уже ненужного персонажа
        Object.Destroy(_character);
    }

    private void SetUpCamera(Transform target)
    {
        Camera.main.transform.parent.GetComponent<GoatCamera>().enabled = true;
        Camera.main.transform.parent.GetComponent<GoatCamera>().smoothCamera = false;
        Camera.main.transform.parent.GetComponent<GoatCamera>().target = target;
        Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.TopDown;
    }

    #endregion

    protected override void Dispose()
    {
        Object.Destroy(_character.gameObject);
    }
}

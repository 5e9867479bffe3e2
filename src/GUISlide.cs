/*
 * Drags this object vertically with the mouse. Balanse scales rect, or the transform position when
 * transformPosition is set, from the scrinSize resolution to the real screen into _rect. OnGUI
 * draws that box, and Update starts a drag inside it, then adds each frame's vertical mouse
 * movement to the transform, clamped to minY..maxY.
 */
using UnityEngine;

public class GUISlide : MonoBehaviour
{
    public Rect rect; //Выходная зона GUI
    private Rect _rect; //Выходная зона GUI
    public bool transformPosition = true; //Синхронизировать координаты трансофрма с GUI координатами
    public Vector2 scrinSize; //Разрешение для которого через юнити(обязательно устанавливайте полный размер без обрезаний) авторизованы координаты GUI
    private Vector2 startTap;
    private Vector3 startPos;
    private float startTapSec;
    private bool tapped;
    public float maxY = 10;
    public float minY;


    void Update()
    {
        Balanse();
        Vector3 mouse = Input.mousePosition;
        // Flips mouse y so tap uses GUI coordinates, matching _rect.
        Vector2 tap = new Vector2(mouse.x, Screen.height - mouse.y);
        if (tapped)
        {
            // startTap is reset each dragged frame, so dif is per-frame movement; GUI y grows
            // downward, so dragging down raises the object.
            Vector2 dif = tap - startTap;
            if (dif.y > 0)
            {
                if (transform.position.y < maxY)
                    transform.position += new Vector3(0, dif.y);
            }
            if (dif.y < 0)
            {
                if (transform.position.y > minY)
                    transform.position += new Vector3(0, dif.y);
            }
            // The step above can overshoot, e.g. y 9.5 plus dif 3 gives 12.5, clamped back to maxY
            // 10; z is reset to zero here.
            if (transform.position.y >= maxY)
            {
                transform.position = new Vector3(transform.position.x, maxY);
            }
            if (transform.position.y <= minY)
            {
                transform.position = new Vector3(transform.position.x, minY);
            }
            if (Input.GetMouseButtonUp(0))
            {
                tapped = false;
            }
            startTap = tap;
        }

        // Runs after the drag block, so the press frame moves nothing.
        if (Input.GetMouseButtonDown(0) && _rect.Contains(tap))
        {
            tapped = true;
            startTap = tap;
            startTapSec = Time.time;
            startPos = transform.position;
        }
    }

    void OnGUI()
    {
        Balanse();
        GUI.Box(_rect, string.Empty);
    }

    void Balanse()
    {
        _rect = new Rect();
        //Находим реальное разрешение экрана
        int width = Screen.width;
        int height = Screen.height;
        //Вычисляем баланс
        float scrinBalansWidth = scrinSize.x / width;
        float scrinBalansHeight = scrinSize.y / height;
        float x = rect.x;
        float y = rect.y;
        //Если активировано синхронизирование, вычисляем по текущей позиции трансформа
        if (transformPosition)
        {
            x = transform.position.x;
            y = transform.position.y;
        }
        //Вычисляем засчет вычислееного баланса положения и размеры кнопки.
        _rect.x = x / scrinBalansWidth;
        _rect.y = y / scrinBalansHeight;
        _rect.width = rect.width / scrinBalansWidth;
        _rect.height = rect.height / scrinBalansHeight;
    }
}

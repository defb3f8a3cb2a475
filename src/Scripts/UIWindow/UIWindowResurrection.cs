using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIWindowResurrection : UIWindow
{
    public Text textCountResurrection;
    public Button buttonResurrection;
    public Text textTimer;
    public float windowLifeTime = 4f;

    /// <summary>
    /// start method
    /// </summary>
    protected override void Start()
    {
        base.Start();
        StartCoroutine(ProgrammWork());
    }

    /// <summary>
    /// coroutine
    /// </summary>
    /// <returns>The work.</returns>
    IEnumerator ProgrammWork()
    {
        //shows count resurrection
        textCountResurrection.text = UserSaves.instance.CountResurrection.ToString();
        //set callback for btn resurrection
        buttonResurrection.onClick.AddListener(OnClickResurerrection);
        
        float timePassed = 0;
        while (timePassed < windowLifeTime)
        {
            yield return new WaitForEndOfFrame();
            timePassed += Time.unscaledDeltaTime;
            textTimer.text = ((int)(windowLifeTime - timePassed)).ToString();
        }
        CallBackHideDestoyWindow();
    }

    /// <summary>
    /// Raises the click resurerrection event.
    /// </summary>
    private void OnClickResurerrection()
    {
        StopAllCoroutines();
        //если есть хоть одно воскрешение
        if (UserSaves.instance.CountResurrection > 0)
        {
            //воскрешение
            ExecuteResurrection();
            //закрытие текущего окна
            HideAndDestoyWindow();
            //после того как окно закрылось игровое время начнет течь по стандарту
            Time.timeScale = 1f;
        }
        //иначе
        else
        {
            HideAndDestoyWindow();
            //закрытие текущего окна, открытие окна с предложением о покупке воскрешения
            UIFactory.MakeWindow(ID_Window.UIWindowBuyResurrection, OnCloseWindowBuyResurrection);
        }

    }

    //вызывается когда окно покупки воскрешения будет закрыто
    /// <summary>
    /// Raises the close window buy resurrection event.
    /// </summary>
    void OnCloseWindowBuyResurrection()
    {
        //Время начнет течь по стандарту
        Time.timeScale = 1f;
        //проверка на наличие воскрешений
        if (UserSaves.instance.CountResurrection > 0)
        {
            //воскрешение
            ExecuteResurrection();
        }
        else
            OnCompleteWork();
    }
    /// <summary>
    /// Воскрешение с расходом одного воскрешения
    /// </summary>
    void ExecuteResurrection()
    {
        //Включить игровой интерфейс, после того как окно "WindowResurrection" было закрыто 
        UIGamePlay.instance.gameObject.SetActive(true);
        //Удалить текущее воскрешение
        UserSaves.instance.CountResurrection--;
        //воскрешение Home
        Home.instance.Resurrection();
    }

}

using System.Collections;
using UnityEngine;

public class UIWindowNewSeason : UIWindow
{
    //время на отображение окна
    public float lifeTime = 2f;
    protected override void Start()
    {
        base.Start();
        StartCoroutine(ProgramWork());
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        //Пристановка игрового времяни, окно будет существавать пока игровое время заморожено
        Time.timeScale = 0f;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        //Время снова потечет как по стандарту
        Time.timeScale = 1f;
    }
    private IEnumerator ProgramWork()
    {
        //Заморозка программы на указанное время 
        yield return new WaitForSecondsRealtime(lifeTime);
        //Вызвать callBack 
        if (OnCompleteWork != null)
        {
            OnCompleteWork();
        }
        //Уничтожить себя
        Destroy(gameObject);
    }
}

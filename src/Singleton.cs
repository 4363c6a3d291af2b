using UnityEngine;

/*
 * 일반 C# 클래스용 싱글톤
 */
public class Singleton<T> where T : class, new()
{
    // 인스턴스
    public static T Instance { get; private set; }

    // 스태틱 생성자에서 인스턴스 생성
    static Singleton()
    {
        // The static constructor runs once per closed type on first access, so each T gets one
        // instance.
        if (Instance == null)
            Instance = new T();
    }

    /// <summary>
    /// After this, Instance stays null, because the static constructor will not run again.
    /// </summary>
    public virtual void Destory()
    {
        Instance = null;
    }
}

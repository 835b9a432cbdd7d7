/*
 * Declares a MonoBehaviour with two public parameterless methods whose bodies are empty, so
 * calling either has no effect.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 动画事件
/// 这个类，主要配合动画状态机，对动画里的变化进行驱动逻辑
/// </summary>
public class AnimationEvent : MonoBehaviour
{
    public void ActiveTeamModeButton()
    {
    }
    
    public void ActiveMiniGameButton()
    {
    }
}

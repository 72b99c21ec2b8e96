using UnityEngine;

/// <summary>The reward shown by the quick spin.</summary>
public class RewardItem : MonoBehaviour
{
}

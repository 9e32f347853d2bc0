/*
 * Fills this object's UILabel with lifetime stats read from PlayerPrefs, including skill, the
 * average score per play divided by 100.
 */
using UnityEngine;

[System.Serializable]
public class statystyki : MonoBehaviour
{
	public float skill;
	double score;
	public float plays;

public virtual void  Start (  ){
score = PlayerPrefs.GetInt("total_score");
plays = PlayerPrefs.GetInt("total_plays");
// With zero plays the skill is 0.
skill=(float)((score/Mathf.Max(1f, plays)));
// The divisor is clamped to 1. For example, 12000 over 4 plays gives 3000 and then 30.00, while 0
// plays gives the score divided by 100.
skill/=100;
(GetComponent(typeof(UILabel)) as UILabel).text="total distance :"+PlayerPrefs.GetInt("total_distance")+"\ntotal score: "+score.ToString()+"\ntime played: "+TimeConverter(PlayerPrefs.GetInt("time_played"))+"\nNear misses: "+PlayerPrefs.GetInt("total_misses")+"\nPlays Count: "+plays+"\nSkill: "+skill.ToString("f2");
}

/// <summary>
/// Treats czas as seconds: 3725 gives 1h 2min 5 sec.
/// </summary>
public virtual  string  TimeConverter ( int czas  ){
int h = default(int);
h=(int)((czas/3600));
czas-=(h*3600);
int m = default(int);
m=(int)((czas/60));
czas-=(m*60);
int s = default(int);
s=(int)czas;
return (h+"h "+m+"min "+s+" sec").ToString();
}
}

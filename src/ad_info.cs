/*
 * One JSON ad entry: click link, image URL, selection weight, show bookkeeping.
 */
using System;

[Serializable]
public class ad_info
{
	public string id;
	public string url;
	public string platform;
	public string pic;
	public string[] tag;
	public float weight;
	public int showed_time;
	public int only_first;
}

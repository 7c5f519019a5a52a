/*
 * JSON-deserialized ad list plus time_space, the seconds required between ad shows.
 */
using System;

[Serializable]
public class ad_all
{
	public ad_info[] ad_info;
	public float time_space;
}

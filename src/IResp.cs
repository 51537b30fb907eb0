/*
 * Contract for turning response content into a string result through Create.
 */
using System;

	public interface IResp
	{
		String Create(String content);
	}

/*
 * Lists Google Analytics hit types; PAGEVIEW is 0 and each later member counts up by one, ending
 * with TIMING at 7.
 */
using UnityEngine;
using System;


public enum GoogleAnalyticsHitType
{
	PAGEVIEW = 0,    	// Pageview hit type.
	APPVIEW,		 	// Appview hit type.
	EVENT,				// Event hit type.
	TRANSACTION,		// Transaction hit type.
	ITEM,		    	// Item hit type.
	SOCIAL,				//Social hit type.
	EXCEPTION,	    	// Exception hit type.
	TIMING				//Timing hit type.
}

using UnityEngine;

/// <summary>
/// Turns game events into GameServicesManager unlock calls. Lifetime totals are kept in
/// PlayerPrefs, so they carry over between sessions.
/// </summary>
public class Achievments : MonoBehaviour {
	      
	GameServicesManager services;				// service reference varible 

	void Start () {

		services = GetComponent<GameServicesManager>();		// initializing service component
	
	}

	/// <summary>
	/// Handlers are added on enable and removed on disable, so a disabled object gets no static
	/// event calls.
	/// </summary>
	void OnEnable(){

		Preferences.onAllQuestOverListener += AllQuestsCompleted;
		GameOverScreen.onDistanceAchievmentCheck += DistanceAchievment;
		GameOverScreen.onScoreAchievmentCheck += score10kIn1Race;
		GameOverScreen.onNearMissAchievmentCheck += NearMissAchievment;
		GarageScreen.onCarUnlockListener += OwnedCars;
	}

	void OnDisable(){

		Preferences.onAllQuestOverListener -= AllQuestsCompleted;
		GameOverScreen.onDistanceAchievmentCheck -= DistanceAchievment;
		GameOverScreen.onScoreAchievmentCheck -= score10kIn1Race;
		GameOverScreen.onNearMissAchievmentCheck -= NearMissAchievment;
		GarageScreen.onCarUnlockListener -= OwnedCars;
	}

	void score10kIn1Race(int score){		// function to unlock 10k score achievment

		if(score >= 10000){

			services.UnlockFullScore();
		}
	
	}

	void OwnedCars(){						// function to unlock want of cars achievments

		// Each unlock event counts one car. A missing key reads as 0, so the first unlock stores
		// 1.
		int cars = PlayerPrefs.GetInt("TotalCars") + 1;
		PlayerPrefs.SetInt("TotalCars",cars);

		if (cars == 3){

			services.UnlockHobbyist();
		}

		if (cars == 8){

			services.UnlockMillionaire();
		}

		if (cars == 5){

			services.UnlockCollector();
		}

	}

	void DistanceAchievment(float dist){		// function to unlock distance covered achievments

		// Metres are turned into km and added to the lifetime total. For example, 2500 adds 2.5.
		// The >= checks call the unlock again on every later run.
		float distance = PlayerPrefs.GetFloat("TotalDistance") + dist / 1000;	// conversion to km
		PlayerPrefs.SetFloat("TotalDistance",distance);

		if (distance >= 100 ){

			services.UnlockTourist();
		}
		

		if (distance >= 250){

			services.UnlockTraveller();
		}

		if (distance >= 500){

			services.UnlockGlobeTrotter();
		}
	
	}

	void NearMissAchievment(int nm){		// function to unlock the near miss achievments

		// Near misses add up across all runs, not per race.
		int nearMiss = PlayerPrefs.GetInt("TotalNearMiss") + nm;
		PlayerPrefs.SetInt("TotalNearMiss",nearMiss);

		if (nearMiss >= 500){

			services.UnlockDaredevil();
		}

		if (nearMiss >= 750){

			services.UnlockFearless();
		}

	}

	void AllQuestsCompleted(){				// function to unlock all quests championship

		services.UnlockChampion();
	
	}


}

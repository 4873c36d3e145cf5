/*
 * Builds a live sensor readout. Start turns on location, compass and gyro input, then creates one
 * text element per reading under this object from the Prefabs/Text resource. Each Element pairs a
 * Text with a function that produces its line. Update reruns every function each frame, so the
 * labels track current values. The list only exists once Start has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GyroToUIMapperMB : MonoBehaviour {

	List<Element> autoUpdateFields;
	GameObject prefabText;

	class Element{
		readonly Text txt;
		readonly Func<string> func;

		public Element (Text txt, Func<string> func)
		{
			this.txt = txt;
			this.func = func;
		}

		public void Update(){
			txt.text = func();
		}
	}

	// Use this for initialization
	void Start () {
		Input.location.Start();
		Input.compass.enabled = true;
		Input.gyro.enabled = true;

		autoUpdateFields = new List<Element>();

		prefabText = Resources.Load<GameObject>("Prefabs/Text");

		AddAutoUpdateField(() => "t: " + Time.unscaledTime);

		AddAutoUpdateField(()=>"GyroEnabled: "+Input.gyro.enabled);
		AddAutoUpdateField(()=>"GyroAttitude: "+Input.gyro.attitude);
		AddAutoUpdateField(()=>"GyroGravity: "+Input.gyro.gravity);
		AddAutoUpdateField(()=>"GyroRotationRate: "+Input.gyro.rotationRate);
		AddAutoUpdateField(()=>"GyroRotationRateUnbiased: "+Input.gyro.rotationRateUnbiased);
		AddAutoUpdateField(()=>"GyroUpdateInterval: "+Input.gyro.updateInterval);
		AddAutoUpdateField(()=>"GyroUserAcceleration: "+Input.gyro.userAcceleration);

		AddAutoUpdateField(()=>"CompassEnabled: "+Input.compass.enabled);
		AddAutoUpdateField(()=>"CompassMagneticHeading: "+Input.compass.magneticHeading);
		AddAutoUpdateField(()=>"CompassTrueHeading: "+Input.compass.trueHeading);

		Input.gyro.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		foreach(Element e in autoUpdateFields )
			e.Update();
	}

	void AddAutoUpdateField(Func<string> func){
		GameObject g = Instantiate(prefabText);
		// Passing false keeps the prefab's local layout instead of its world position, so the new
		// text fits into this object's UI hierarchy.
		g.transform.SetParent(transform,false);

		Text txt = g.GetComponent<Text>();
		autoUpdateFields.Add( new Element(txt, func) );
	}
}

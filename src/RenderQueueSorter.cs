/*
 * Runs once at startup: Awake writes each group's queue number into the renderQueue of every
 * material listed in that group, then removes this component.
 */
using UnityEngine;
public class RenderQueueSorter : MonoBehaviour {

	[System.Serializable]
	public class QueueGroup {
		public int queue;
		public Material[] materials;
	}
	
	public QueueGroup[] queueGroups;	
	static bool queuesSet = false;
	void Awake() 
	{
		if(queuesSet)
		{
			Destroy(this);
			return;
		}
		for(int i=0; i<queueGroups.Length; i++) 
		{
			QueueGroup g = queueGroups[i];
			for(int j=0; j<g.materials.Length; j++)
			{
				if(g.materials[j]!=null)
				{
					// Null slots are skipped, and a material listed in two groups keeps the later
					// group's queue.
					g.materials[j].renderQueue = g.queue;
				}
			}
		}
		Destroy(this);
	}
}

/*
 * This script serializes assets integer render queues so they are not lost when restarting unity, or when not updating prefabs
 * It assumes you have a render queue stored that needs to be set on games startup
 * All you need to do is place this script in the first scene, and assign your queues/groups
 */ 

using UnityEngine;

public class MapLoader : MonoBehaviour {


    // Start is called before the first frame update
    void Start() {

        Physics.IgnoreLayerCollision(9, 9, true); //No Collisions between Asteroids

        //Asteroids do not hurt Units
        Physics.IgnoreLayerCollision(9, 8, true); 

        //TEAM 1
        //No Friendly Fire on Team1
        Physics.IgnoreLayerCollision(24, 8, true); 
        Physics.IgnoreLayerCollision(25, 8, true); 
        Physics.IgnoreLayerCollision(26, 8, true); 
        Physics.IgnoreLayerCollision(27, 8, true);

        //Do not hit Team1 Desctructibles
        Physics.IgnoreLayerCollision(24, 24, true); 
        Physics.IgnoreLayerCollision(25, 25, true); 
        Physics.IgnoreLayerCollision(26, 26, true); 
        Physics.IgnoreLayerCollision(27, 27, true);

        //No Friendly Fire Towards Team1 Turrets
        Physics.IgnoreLayerCollision(24, 25, true);
        Physics.IgnoreLayerCollision(24, 26, true); 
        Physics.IgnoreLayerCollision(24, 27, true);
        Physics.IgnoreLayerCollision(25, 26, true);
        Physics.IgnoreLayerCollision(25, 27, true);
        Physics.IgnoreLayerCollision(26, 27, true);

        if (!SaveGame.current.allowFriendlyFire) { //Do not shoot Allies friendly
            Physics.IgnoreLayerCollision(24, 28, true);
            Physics.IgnoreLayerCollision(25, 29, true);
            Physics.IgnoreLayerCollision(26, 30, true);
            Physics.IgnoreLayerCollision(27, 31, true);
        }

        if (SaveGame.current.isNewGame) {
            ShipController sc = Instantiate<GameObject>(ShipTypes.current.ship_types[SaveGame.current.command_ship_index].shipPrefab, GameObject.Find("Ships").transform).GetComponent<ShipController>();
            sc.transform.position = Vector3.zero;
            sc.team_membership = ShipController.TEAM.TEAM1;
            sc.gameObject.AddComponent<CommandShipController>();

            Debug.Log("Started new Game with " + ShipTypes.current.ship_types[SaveGame.current.command_ship_index].ShipName);
        }
        
    }
     
}

/*
 * A UIItem with an extra label for the entry's rank position.
 */
using UnityEngine;

public class UIRankItem : UIItem {

    public UILabel indexLabel;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

}

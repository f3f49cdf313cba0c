/*
 * Empty subclass; all behaviour comes from BasicCanvasController.
 */
using UnityEngine;

public class ClothesController : BasicCanvasController {
    
}

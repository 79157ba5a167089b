/*
 * Empty placeholder class with only a parameterless constructor.
 */
namespace DorriRo.Control.ImageControls
{
    public class ColorPlateControl
    {
        public ColorPlateControl()
        {

        }
        
    }
}

/*
 * One picker grid entry: an image file path, or the literal "camera" for the camera tile, and
 * whether it is selected.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    public class Photo
    {
        public bool Selected { get; set; }
        public string PhotoPath { get; set; }

        public Photo(String path)
        {
            this.PhotoPath = path;
        }

        public Photo(String path, bool selected)
        {
            this.PhotoPath = path;
            this.Selected = selected;
        }
    }
}

//Type of a slide element; TEXT and IMAGE are the values stored in CourseSlideElement._ElementType
public enum ElementType
{
    TEXT = 0,
    IMAGE = 1,
    BASE
}

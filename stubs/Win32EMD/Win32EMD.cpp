// Stand-in for the native Win32EMD.dll that CSharpEMD.StartCSharpEMD.GetEMD calls: hands the
// two weight vectors and the flattened n1 x n2 cost matrix on to OpenCV's cv::EMD.
#include <opencv2/imgproc.hpp>

extern "C" float Win32EMD(int n1, float* w1, int n2, float* w2, float* dist)
{
    // The callers treat a failure as a distance of 0, so nothing may escape this function.
    if (n1 <= 0 || n2 <= 0)
        return 0;
    try
    {
        cv::Mat signature1(n1, 1, CV_32F, w1);
        cv::Mat signature2(n2, 1, CV_32F, w2);
        cv::Mat cost(n1, n2, CV_32F, dist);
        return cv::EMD(signature1, signature2, cv::DIST_USER, cost);
    }
    catch (...)
    {
        return 0;
    }
}

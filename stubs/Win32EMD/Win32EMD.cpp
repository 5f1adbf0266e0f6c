// Stand-in for the native Win32EMD.dll that CSharpEMD.StartCSharpEMD.GetEMD calls: hands the
// two weight vectors and the flattened n1 x n2 cost matrix on to OpenCV's cv::EMD.
#include <algorithm>
#include <opencv2/imgproc.hpp>

extern "C" float Win32EMD(int n1, float* w1, int n2, float* w2, float* dist)
{
    // GetEMD passes no empty signature; nothing may escape this function.
    if (n1 <= 0 || n2 <= 0)
        return 0;
    try
    {
        cv::Mat signature1(n1, 1, CV_32F, w1);
        cv::Mat signature2(n2, 1, CV_32F, w2);
        cv::Mat cost(n1, n2, CV_32F, dist);
        // cv::EMD divides the cost by the larger total weight; the EMD divides it by the flow,
        // which is the smaller one.
        double sum1 = cv::sum(signature1)[0], sum2 = cv::sum(signature2)[0];
        return cv::EMD(signature1, signature2, cv::DIST_USER, cost) * std::max(sum1, sum2) / std::min(sum1, sum2);
    }
    catch (...)
    {
        return 0;
    }
}

<?xml version="1.0" encoding="utf-8"?>
<!-- Stand-in course of the product's course host (the real one is not available here): the sample course 1001. -->
<DataSet xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema">
  <fileData>
    <FileSavedCount>3</FileSavedCount>
    <FileOpenedCount>5</FileOpenedCount>
    <FileVersion>1.0</FileVersion>
    <FileOriginallyCreated>2024-01-15 09:30:00</FileOriginallyCreated>
    <FileModifiedDate>2024-02-02 16:05:00</FileModifiedDate>
    <MachineInformation>AUTHOR-WS01</MachineInformation>
  </fileData>
  <courseGeneralData>
    <isSequencialModules>true</isSequencialModules>
    <isFinalModule>false</isFinalModule>
    <CourseInHouseOnly>false</CourseInHouseOnly>
    <CourseName>Workplace Safety Basics</CourseName>
    <CourseDescription>Spot, assess and report hazards at work.</CourseDescription>
    <CourseCost>149.00</CourseCost>
    <CourseIDCode>1001</CourseIDCode>
    <CourseKeywords>safety, hazards, PPE, forklift</CourseKeywords>
    <CourseHeaderImg>/images/header.png</CourseHeaderImg>
    <HeaderColorHex>#1A3C6E</HeaderColorHex>
    <SubtitleColorHex>#4A4A4A</SubtitleColorHex>
    <CourseBGImg>/images/background.png</CourseBGImg>
    <CourseColors>
      <CourseColorData>
        <r>0.1</r>
        <g>0.24</g>
        <b>0.43</b>
        <a>1</a>
      </CourseColorData>
      <CourseColorData>
        <r>0.95</r>
        <g>0.72</g>
        <b>0.02</b>
        <a>1</a>
      </CourseColorData>
    </CourseColors>
    <CourseRepeat>36</CourseRepeat>
    <CourseTime>90</CourseTime>
    <CourseMajorVersion>1</CourseMajorVersion>
    <CourseMinorVersion>0</CourseMinorVersion>
    <CourseResourceData>
      <CourseResourcesData>
        <CourseResourceName>Safety handbook</CourseResourceName>
        <CourseResourceURL>https://webtraining.example/docs/safety-handbook.pdf</CourseResourceURL>
      </CourseResourcesData>
      <CourseResourcesData>
        <CourseResourceName>Hazard report form</CourseResourceName>
        <CourseResourceURL>https://webtraining.example/docs/hazard-report.pdf</CourseResourceURL>
      </CourseResourcesData>
    </CourseResourceData>
    <isModuleHover>true</isModuleHover>
    <CourseTestEnabledByDefault>true</CourseTestEnabledByDefault>
  </courseGeneralData>
  <courseModule>
    <CourseModule>
      <CourseModuleID>0</CourseModuleID>
      <CourseModuleName>Introduction</CourseModuleName>
      <CourseModuleDescription>What a hazard is and why it matters.</CourseModuleDescription>
      <CourseModuleImage>/images/module1.png</CourseModuleImage>
      <CourseModuleMobileImage />
      <CourseModuleComplete>false</CourseModuleComplete>
      <ModuleSlides>
        <CourseModuleSlide>
          <SlideID>0</SlideID>
          <SlideName>Welcome</SlideName>
          <SlideAudioClipString />
          <SlideVideoClipString />
          <SlideDuration>3</SlideDuration>
          <SlideCompleted>false</SlideCompleted>
          <courseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
          </courseModuleSlideBundleData>
          <courseModuleSlideTestSettings>
            <isTestQuestion>false</isTestQuestion>
            <QuestionID>-1</QuestionID>
            <randomQuestion>false</randomQuestion>
            <isFinalTest>false</isFinalTest>
            <QuestionCount>0</QuestionCount>
            <ScorePercentageRequirement>100</ScorePercentageRequirement>
            <PreTestScorePercentageRequirement>100</PreTestScorePercentageRequirement>
            <SpecificModulesRequired>false</SpecificModulesRequired>
            <testComplete>false</testComplete>
            <isPreTest>false</isPreTest>
            <isUsingAllQuestions>false</isUsingAllQuestions>
          </courseModuleSlideTestSettings>
          <CourseSlideEventNode>
            <CourseSlideEventNode>
              <_EventID>0</_EventID>
              <_markerPos>0</_markerPos>
              <_timePos>0</_timePos>
              <eventDisplayed>false</eventDisplayed>
              <_debugOutput />
              <courseSlideElement>
                <CourseSlideElement>
                  <_ElementID>0</_ElementID>
                  <_ElementType>0</_ElementType>
                  <_ElementName>Text 0</_ElementName>
                  <isVisible>true</isVisible>
                  <isLocked>false</isLocked>
                  <courseSlideElementText>
                    <languageID>0</languageID>
                    <textString>Welcome to Workplace Safety Basics</textString>
                    <colorR>0.1</colorR>
                    <colorG>0.1</colorG>
                    <colorB>0.1</colorB>
                    <colorA>1</colorA>
                    <fontIndex>0</fontIndex>
                    <fontWeight>-1</fontWeight>
                    <fontSize>90</fontSize>
                    <lineSpacing>1</lineSpacing>
                    <isBulletMode>false</isBulletMode>
                    <alignmentX>0</alignmentX>
                    <alignmentY>0</alignmentY>
                    <bestFit>false</bestFit>
                    <bestFitMin>0</bestFitMin>
                    <bestFitMax>0</bestFitMax>
                    <textOverflow>0</textOverflow>
                  </courseSlideElementText>
                  <courseSlideElementImage>
                    <languageID>0</languageID>
                    <imgLocation />
                    <colorR>1</colorR>
                    <colorG>1</colorG>
                    <colorB>1</colorB>
                    <colorA>1</colorA>
                    <isAspectLocked>false</isAspectLocked>
                    <pauseOnElement>false</pauseOnElement>
                    <interatableType>0</interatableType>
                    <customURL />
                  </courseSlideElementImage>
                  <courseSlideRectData>
                    <PosX>100</PosX>
                    <PosY>-80</PosY>
                    <Top>0</Top>
                    <Right>0</Right>
                    <Left>0</Left>
                    <Bottom>0</Bottom>
                    <Width>1500</Width>
                    <Height>200</Height>
                    <ScaleX>0.5</ScaleX>
                    <ScaleY>0.5</ScaleY>
                    <anchorMinX>0</anchorMinX>
                    <anchorMaxX>0</anchorMaxX>
                    <anchorMinY>1</anchorMinY>
                    <anchorMaxY>1</anchorMaxY>
                    <pivotX>0</pivotX>
                    <pivotY>1</pivotY>
                    <anchorID>0</anchorID>
                  </courseSlideRectData>
                </CourseSlideElement>
                <CourseSlideElement>
                  <_ElementID>1</_ElementID>
                  <_ElementType>1</_ElementType>
                  <_ElementName>Image 1</_ElementName>
                  <isVisible>true</isVisible>
                  <isLocked>false</isLocked>
                  <courseSlideElementText>
                    <languageID>0</languageID>
                    <textString />
                    <colorR>0</colorR>
                    <colorG>0</colorG>
                    <colorB>0</colorB>
                    <colorA>1</colorA>
                    <fontIndex>0</fontIndex>
                    <fontWeight>-1</fontWeight>
                    <fontSize>90</fontSize>
                    <lineSpacing>1</lineSpacing>
                    <isBulletMode>false</isBulletMode>
                    <alignmentX>0</alignmentX>
                    <alignmentY>0</alignmentY>
                    <bestFit>false</bestFit>
                    <bestFitMin>0</bestFitMin>
                    <bestFitMax>0</bestFitMax>
                    <textOverflow>0</textOverflow>
                  </courseSlideElementText>
                  <courseSlideElementImage>
                    <languageID>0</languageID>
                    <imgLocation>/images/welcome.png</imgLocation>
                    <colorR>1</colorR>
                    <colorG>1</colorG>
                    <colorB>1</colorB>
                    <colorA>1</colorA>
                    <isAspectLocked>true</isAspectLocked>
                    <pauseOnElement>false</pauseOnElement>
                    <interatableType>0</interatableType>
                    <customURL />
                  </courseSlideElementImage>
                  <courseSlideRectData>
                    <PosX>100</PosX>
                    <PosY>-260</PosY>
                    <Top>0</Top>
                    <Right>0</Right>
                    <Left>0</Left>
                    <Bottom>0</Bottom>
                    <Width>300</Width>
                    <Height>300</Height>
                    <ScaleX>1</ScaleX>
                    <ScaleY>1</ScaleY>
                    <anchorMinX>0</anchorMinX>
                    <anchorMaxX>0</anchorMaxX>
                    <anchorMinY>1</anchorMinY>
                    <anchorMaxY>1</anchorMaxY>
                    <pivotX>0</pivotX>
                    <pivotY>1</pivotY>
                    <anchorID>0</anchorID>
                  </courseSlideRectData>
                </CourseSlideElement>
              </courseSlideElement>
            </CourseSlideEventNode>
          </CourseSlideEventNode>
        </CourseModuleSlide>
        <CourseModuleSlide>
          <SlideID>1</SlideID>
          <SlideName>Narration</SlideName>
          <SlideAudioClipString>/audio/narration.wav</SlideAudioClipString>
          <SlideVideoClipString />
          <SlideDuration>2</SlideDuration>
          <SlideCompleted>false</SlideCompleted>
          <courseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
          </courseModuleSlideBundleData>
          <courseModuleSlideTestSettings>
            <isTestQuestion>false</isTestQuestion>
            <QuestionID>-1</QuestionID>
            <randomQuestion>false</randomQuestion>
            <isFinalTest>false</isFinalTest>
            <QuestionCount>0</QuestionCount>
            <ScorePercentageRequirement>100</ScorePercentageRequirement>
            <PreTestScorePercentageRequirement>100</PreTestScorePercentageRequirement>
            <SpecificModulesRequired>false</SpecificModulesRequired>
            <testComplete>false</testComplete>
            <isPreTest>false</isPreTest>
            <isUsingAllQuestions>false</isUsingAllQuestions>
          </courseModuleSlideTestSettings>
          <CourseSlideEventNode>
            <CourseSlideEventNode>
              <_EventID>0</_EventID>
              <_markerPos>0</_markerPos>
              <_timePos>0</_timePos>
              <eventDisplayed>false</eventDisplayed>
              <_debugOutput />
              <courseSlideElement>
                <CourseSlideElement>
                  <_ElementID>0</_ElementID>
                  <_ElementType>0</_ElementType>
                  <_ElementName>Text 0</_ElementName>
                  <isVisible>true</isVisible>
                  <isLocked>false</isLocked>
                  <courseSlideElementText>
                    <languageID>0</languageID>
                    <textString>Listen to the introduction</textString>
                    <colorR>0.1</colorR>
                    <colorG>0.1</colorG>
                    <colorB>0.1</colorB>
                    <colorA>1</colorA>
                    <fontIndex>0</fontIndex>
                    <fontWeight>-1</fontWeight>
                    <fontSize>90</fontSize>
                    <lineSpacing>1</lineSpacing>
                    <isBulletMode>false</isBulletMode>
                    <alignmentX>0</alignmentX>
                    <alignmentY>0</alignmentY>
                    <bestFit>false</bestFit>
                    <bestFitMin>0</bestFitMin>
                    <bestFitMax>0</bestFitMax>
                    <textOverflow>0</textOverflow>
                  </courseSlideElementText>
                  <courseSlideElementImage>
                    <languageID>0</languageID>
                    <imgLocation />
                    <colorR>1</colorR>
                    <colorG>1</colorG>
                    <colorB>1</colorB>
                    <colorA>1</colorA>
                    <isAspectLocked>false</isAspectLocked>
                    <pauseOnElement>false</pauseOnElement>
                    <interatableType>0</interatableType>
                    <customURL />
                  </courseSlideElementImage>
                  <courseSlideRectData>
                    <PosX>100</PosX>
                    <PosY>-80</PosY>
                    <Top>0</Top>
                    <Right>0</Right>
                    <Left>0</Left>
                    <Bottom>0</Bottom>
                    <Width>1500</Width>
                    <Height>200</Height>
                    <ScaleX>0.5</ScaleX>
                    <ScaleY>0.5</ScaleY>
                    <anchorMinX>0</anchorMinX>
                    <anchorMaxX>0</anchorMaxX>
                    <anchorMinY>1</anchorMinY>
                    <anchorMaxY>1</anchorMaxY>
                    <pivotX>0</pivotX>
                    <pivotY>1</pivotY>
                    <anchorID>0</anchorID>
                  </courseSlideRectData>
                </CourseSlideElement>
              </courseSlideElement>
            </CourseSlideEventNode>
          </CourseSlideEventNode>
        </CourseModuleSlide>
        <CourseModuleSlide>
          <SlideID>2</SlideID>
          <SlideName>Safety video</SlideName>
          <SlideAudioClipString />
          <SlideVideoClipString>/videos/intro.mp4</SlideVideoClipString>
          <SlideDuration>4</SlideDuration>
          <SlideCompleted>false</SlideCompleted>
          <courseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
          </courseModuleSlideBundleData>
          <courseModuleSlideTestSettings>
            <isTestQuestion>false</isTestQuestion>
            <QuestionID>-1</QuestionID>
            <randomQuestion>false</randomQuestion>
            <isFinalTest>false</isFinalTest>
            <QuestionCount>0</QuestionCount>
            <ScorePercentageRequirement>100</ScorePercentageRequirement>
            <PreTestScorePercentageRequirement>100</PreTestScorePercentageRequirement>
            <SpecificModulesRequired>false</SpecificModulesRequired>
            <testComplete>false</testComplete>
            <isPreTest>false</isPreTest>
            <isUsingAllQuestions>false</isUsingAllQuestions>
          </courseModuleSlideTestSettings>
          <CourseSlideEventNode>
            <CourseSlideEventNode>
              <_EventID>0</_EventID>
              <_markerPos>0</_markerPos>
              <_timePos>0</_timePos>
              <eventDisplayed>false</eventDisplayed>
              <_debugOutput />
              <courseSlideElement />
            </CourseSlideEventNode>
          </CourseSlideEventNode>
        </CourseModuleSlide>
        <CourseModuleSlide>
          <SlideID>3</SlideID>
          <SlideName>Three steps</SlideName>
          <SlideAudioClipString />
          <SlideVideoClipString />
          <SlideDuration>6</SlideDuration>
          <SlideCompleted>false</SlideCompleted>
          <courseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
          </courseModuleSlideBundleData>
          <courseModuleSlideTestSettings>
            <isTestQuestion>false</isTestQuestion>
            <QuestionID>-1</QuestionID>
            <randomQuestion>false</randomQuestion>
            <isFinalTest>false</isFinalTest>
            <QuestionCount>0</QuestionCount>
            <ScorePercentageRequirement>100</ScorePercentageRequirement>
            <PreTestScorePercentageRequirement>100</PreTestScorePercentageRequirement>
            <SpecificModulesRequired>false</SpecificModulesRequired>
            <testComplete>false</testComplete>
            <isPreTest>false</isPreTest>
            <isUsingAllQuestions>false</isUsingAllQuestions>
          </courseModuleSlideTestSettings>
          <CourseSlideEventNode>
            <CourseSlideEventNode>
              <_EventID>0</_EventID>
              <_markerPos>0</_markerPos>
              <_timePos>0</_timePos>
              <eventDisplayed>false</eventDisplayed>
              <_debugOutput />
              <courseSlideElement>
                <CourseSlideElement>
                  <_ElementID>0</_ElementID>
                  <_ElementType>0</_ElementType>
                  <_ElementName>Text 0</_ElementName>
                  <isVisible>true</isVisible>
                  <isLocked>false</isLocked>
                  <courseSlideElementText>
                    <languageID>0</languageID>
                    <textString>Step 1: Look around</textString>
                    <colorR>0.1</colorR>
                    <colorG>0.1</colorG>
                    <colorB>0.1</colorB>
                    <colorA>1</colorA>
                    <fontIndex>0</fontIndex>
                    <fontWeight>-1</fontWeight>
                    <fontSize>90</fontSize>
                    <lineSpacing>1</lineSpacing>
                    <isBulletMode>false</isBulletMode>
                    <alignmentX>0</alignmentX>
                    <alignmentY>0</alignmentY>
                    <bestFit>false</bestFit>
                    <bestFitMin>0</bestFitMin>
                    <bestFitMax>0</bestFitMax>
                    <textOverflow>0</textOverflow>
                  </courseSlideElementText>
                  <courseSlideElementImage>
                    <languageID>0</languageID>
                    <imgLocation />
                    <colorR>1</colorR>
                    <colorG>1</colorG>
                    <colorB>1</colorB>
                    <colorA>1</colorA>
                    <isAspectLocked>false</isAspectLocked>
                    <pauseOnElement>false</pauseOnElement>
                    <interatableType>0</interatableType>
                    <customURL />
                  </courseSlideElementImage>
                  <courseSlideRectData>
                    <PosX>100</PosX>
                    <PosY>-80</PosY>
                    <Top>0</Top>
                    <Right>0</Right>
                    <Left>0</Left>
                    <Bottom>0</Bottom>
                    <Width>1500</Width>
                    <Height>200</Height>
                    <ScaleX>0.5</ScaleX>
                    <ScaleY>0.5</ScaleY>
                    <anchorMinX>0</anchorMinX>
                    <anchorMaxX>0</anchorMaxX>
                    <anchorMinY>1</anchorMinY>
                    <anchorMaxY>1</anchorMaxY>
                    <pivotX>0</pivotX>
                    <pivotY>1</pivotY>
                    <anchorID>0</anchorID>
                  </courseSlideRectData>
                </CourseSlideElement>
              </courseSlideElement>
            </CourseSlideEventNode>
            <CourseSlideEventNode>
              <_EventID>1</_EventID>
              <_markerPos>0.33333334</_markerPos>
              <_timePos>2</_timePos>
              <eventDisplayed>false</eventDisplayed>
              <_debugOutput />
              <courseSlideElement>
                <CourseSlideElement>
                  <_ElementID>0</_ElementID>
                  <_ElementType>0</_ElementType>
                  <_ElementName>Text 0</_ElementName>
                  <isVisible>true</isVisible>
                  <isLocked>false</isLocked>
                  <courseSlideElementText>
                    <languageID>0</languageID>
                    <textString>Step 2: Think about what could go wrong</textString>
                    <colorR>0.1</colorR>
                    <colorG>0.1</colorG>
                    <colorB>0.1</colorB>
                    <colorA>1</colorA>
                    <fontIndex>0</fontIndex>
                    <fontWeight>-1</fontWeight>
                    <fontSize>90</fontSize>
                    <lineSpacing>1</lineSpacing>
                    <isBulletMode>false</isBulletMode>
                    <alignmentX>0</alignmentX>
                    <alignmentY>0</alignmentY>
                    <bestFit>false</bestFit>
                    <bestFitMin>0</bestFitMin>
                    <bestFitMax>0</bestFitMax>
                    <textOverflow>0</textOverflow>
                  </courseSlideElementText>
                  <courseSlideElementImage>
                    <languageID>0</languageID>
                    <imgLocation />
                    <colorR>1</colorR>
                    <colorG>1</colorG>
                    <colorB>1</colorB>
                    <colorA>1</colorA>
                    <isAspectLocked>false</isAspectLocked>
                    <pauseOnElement>false</pauseOnElement>
                    <interatableType>0</interatableType>
                    <customURL />
                  </courseSlideElementImage>
                  <courseSlideRectData>
                    <PosX>100</PosX>
                    <PosY>-80</PosY>
                    <Top>0</Top>
                    <Right>0</Right>
                    <Left>0</Left>
                    <Bottom>0</Bottom>
                    <Width>1500</Width>
                    <Height>200</Height>
                    <ScaleX>0.5</ScaleX>
                    <ScaleY>0.5</ScaleY>
                    <anchorMinX>0</anchorMinX>
                    <anchorMaxX>0</anchorMaxX>
                    <anchorMinY>1</anchorMinY>
                    <anchorMaxY>1</anchorMaxY>
                    <pivotX>0</pivotX>
                    <pivotY>1</pivotY>
                    <anchorID>0</anchorID>
                  </courseSlideRectData>
                </CourseSlideElement>
                <CourseSlideElement>
                  <_ElementID>1</_ElementID>
                  <_ElementType>1</_ElementType>
                  <_ElementName>Image 1</_ElementName>
                  <isVisible>true</isVisible>
                  <isLocked>false</isLocked>
                  <courseSlideElementText>
                    <languageID>0</languageID>
                    <textString />
                    <colorR>0</colorR>
                    <colorG>0</colorG>
                    <colorB>0</colorB>
                    <colorA>1</colorA>
                    <fontIndex>0</fontIndex>
                    <fontWeight>-1</fontWeight>
                    <fontSize>90</fontSize>
                    <lineSpacing>1</lineSpacing>
                    <isBulletMode>false</isBulletMode>
                    <alignmentX>0</alignmentX>
                    <alignmentY>0</alignmentY>
                    <bestFit>false</bestFit>
                    <bestFitMin>0</bestFitMin>
                    <bestFitMax>0</bestFitMax>
                    <textOverflow>0</textOverflow>
                  </courseSlideElementText>
                  <courseSlideElementImage>
                    <languageID>0</languageID>
                    <imgLocation>/images/step1.png</imgLocation>
                    <colorR>1</colorR>
                    <colorG>1</colorG>
                    <colorB>1</colorB>
                    <colorA>1</colorA>
                    <isAspectLocked>true</isAspectLocked>
                    <pauseOnElement>false</pauseOnElement>
                    <interatableType>0</interatableType>
                    <customURL />
                  </courseSlideElementImage>
                  <courseSlideRectData>
                    <PosX>100</PosX>
                    <PosY>-260</PosY>
                    <Top>0</Top>
                    <Right>0</Right>
                    <Left>0</Left>
                    <Bottom>0</Bottom>
                    <Width>300</Width>
                    <Height>300</Height>
                    <ScaleX>1</ScaleX>
                    <ScaleY>1</ScaleY>
                    <anchorMinX>0</anchorMinX>
                    <anchorMaxX>0</anchorMaxX>
                    <anchorMinY>1</anchorMinY>
                    <anchorMaxY>1</anchorMaxY>
                    <pivotX>0</pivotX>
                    <pivotY>1</pivotY>
                    <anchorID>0</anchorID>
                  </courseSlideRectData>
                </CourseSlideElement>
              </courseSlideElement>
            </CourseSlideEventNode>
            <CourseSlideEventNode>
              <_EventID>2</_EventID>
              <_markerPos>0.6666667</_markerPos>
              <_timePos>4</_timePos>
              <eventDisplayed>false</eventDisplayed>
              <_debugOutput />
              <courseSlideElement>
                <CourseSlideElement>
                  <_ElementID>0</_ElementID>
                  <_ElementType>0</_ElementType>
                  <_ElementName>Text 0</_ElementName>
                  <isVisible>true</isVisible>
                  <isLocked>false</isLocked>
                  <courseSlideElementText>
                    <languageID>0</languageID>
                    <textString>Step 3: Act and report</textString>
                    <colorR>0.1</colorR>
                    <colorG>0.1</colorG>
                    <colorB>0.1</colorB>
                    <colorA>1</colorA>
                    <fontIndex>0</fontIndex>
                    <fontWeight>-1</fontWeight>
                    <fontSize>90</fontSize>
                    <lineSpacing>1</lineSpacing>
                    <isBulletMode>false</isBulletMode>
                    <alignmentX>0</alignmentX>
                    <alignmentY>0</alignmentY>
                    <bestFit>false</bestFit>
                    <bestFitMin>0</bestFitMin>
                    <bestFitMax>0</bestFitMax>
                    <textOverflow>0</textOverflow>
                  </courseSlideElementText>
                  <courseSlideElementImage>
                    <languageID>0</languageID>
                    <imgLocation />
                    <colorR>1</colorR>
                    <colorG>1</colorG>
                    <colorB>1</colorB>
                    <colorA>1</colorA>
                    <isAspectLocked>false</isAspectLocked>
                    <pauseOnElement>false</pauseOnElement>
                    <interatableType>0</interatableType>
                    <customURL />
                  </courseSlideElementImage>
                  <courseSlideRectData>
                    <PosX>100</PosX>
                    <PosY>-80</PosY>
                    <Top>0</Top>
                    <Right>0</Right>
                    <Left>0</Left>
                    <Bottom>0</Bottom>
                    <Width>1500</Width>
                    <Height>200</Height>
                    <ScaleX>0.5</ScaleX>
                    <ScaleY>0.5</ScaleY>
                    <anchorMinX>0</anchorMinX>
                    <anchorMaxX>0</anchorMaxX>
                    <anchorMinY>1</anchorMinY>
                    <anchorMaxY>1</anchorMaxY>
                    <pivotX>0</pivotX>
                    <pivotY>1</pivotY>
                    <anchorID>0</anchorID>
                  </courseSlideRectData>
                </CourseSlideElement>
                <CourseSlideElement>
                  <_ElementID>1</_ElementID>
                  <_ElementType>1</_ElementType>
                  <_ElementName>Image 1</_ElementName>
                  <isVisible>true</isVisible>
                  <isLocked>false</isLocked>
                  <courseSlideElementText>
                    <languageID>0</languageID>
                    <textString />
                    <colorR>0</colorR>
                    <colorG>0</colorG>
                    <colorB>0</colorB>
                    <colorA>1</colorA>
                    <fontIndex>0</fontIndex>
                    <fontWeight>-1</fontWeight>
                    <fontSize>90</fontSize>
                    <lineSpacing>1</lineSpacing>
                    <isBulletMode>false</isBulletMode>
                    <alignmentX>0</alignmentX>
                    <alignmentY>0</alignmentY>
                    <bestFit>false</bestFit>
                    <bestFitMin>0</bestFitMin>
                    <bestFitMax>0</bestFitMax>
                    <textOverflow>0</textOverflow>
                  </courseSlideElementText>
                  <courseSlideElementImage>
                    <languageID>0</languageID>
                    <imgLocation>/images/step2.png</imgLocation>
                    <colorR>1</colorR>
                    <colorG>1</colorG>
                    <colorB>1</colorB>
                    <colorA>1</colorA>
                    <isAspectLocked>true</isAspectLocked>
                    <pauseOnElement>false</pauseOnElement>
                    <interatableType>0</interatableType>
                    <customURL />
                  </courseSlideElementImage>
                  <courseSlideRectData>
                    <PosX>450</PosX>
                    <PosY>-260</PosY>
                    <Top>0</Top>
                    <Right>0</Right>
                    <Left>0</Left>
                    <Bottom>0</Bottom>
                    <Width>300</Width>
                    <Height>300</Height>
                    <ScaleX>1</ScaleX>
                    <ScaleY>1</ScaleY>
                    <anchorMinX>0</anchorMinX>
                    <anchorMaxX>0</anchorMaxX>
                    <anchorMinY>1</anchorMinY>
                    <anchorMaxY>1</anchorMaxY>
                    <pivotX>0</pivotX>
                    <pivotY>1</pivotY>
                    <anchorID>0</anchorID>
                  </courseSlideRectData>
                </CourseSlideElement>
              </courseSlideElement>
            </CourseSlideEventNode>
          </CourseSlideEventNode>
        </CourseModuleSlide>
        <CourseModuleSlide>
          <SlideID>4</SlideID>
          <SlideName>Review question</SlideName>
          <SlideAudioClipString />
          <SlideVideoClipString />
          <SlideDuration>1</SlideDuration>
          <SlideCompleted>false</SlideCompleted>
          <courseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
          </courseModuleSlideBundleData>
          <courseModuleSlideTestSettings>
            <isTestQuestion>true</isTestQuestion>
            <QuestionID>0</QuestionID>
            <randomQuestion>false</randomQuestion>
            <isFinalTest>false</isFinalTest>
            <QuestionCount>0</QuestionCount>
            <ScorePercentageRequirement>100</ScorePercentageRequirement>
            <PreTestScorePercentageRequirement>100</PreTestScorePercentageRequirement>
            <SpecificModulesRequired>false</SpecificModulesRequired>
            <testComplete>false</testComplete>
            <isPreTest>false</isPreTest>
            <isUsingAllQuestions>false</isUsingAllQuestions>
          </courseModuleSlideTestSettings>
          <CourseSlideEventNode>
            <CourseSlideEventNode>
              <_EventID>0</_EventID>
              <_markerPos>0</_markerPos>
              <_timePos>0</_timePos>
              <eventDisplayed>false</eventDisplayed>
              <_debugOutput />
              <courseSlideElement />
            </CourseSlideEventNode>
          </CourseSlideEventNode>
        </CourseModuleSlide>
      </ModuleSlides>
      <PreTestAvailable>false</PreTestAvailable>
      <PreTestPassed>false</PreTestPassed>
      <PreTestFailed>false</PreTestFailed>
      <ModuleAvailable>false</ModuleAvailable>
      <ModuleType>0</ModuleType>
    </CourseModule>
    <CourseModule>
      <CourseModuleID>1</CourseModuleID>
      <CourseModuleName>Hazards</CourseModuleName>
      <CourseModuleDescription>Hazards in the warehouse.</CourseModuleDescription>
      <CourseModuleImage>/images/module2.png</CourseModuleImage>
      <CourseModuleMobileImage />
      <CourseModuleComplete>false</CourseModuleComplete>
      <ModuleSlides>
        <CourseModuleSlide>
          <SlideID>0</SlideID>
          <SlideName>Forklift scene</SlideName>
          <SlideAudioClipString />
          <SlideVideoClipString />
          <SlideDuration>4</SlideDuration>
          <SlideCompleted>false</SlideCompleted>
          <courseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString>/Assets/safety_scene.bundle</SlideBundleString>
              <SlideBundleAssetNameString>ForkliftScene</SlideBundleAssetNameString>
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
          </courseModuleSlideBundleData>
          <courseModuleSlideTestSettings>
            <isTestQuestion>false</isTestQuestion>
            <QuestionID>-1</QuestionID>
            <randomQuestion>false</randomQuestion>
            <isFinalTest>false</isFinalTest>
            <QuestionCount>0</QuestionCount>
            <ScorePercentageRequirement>100</ScorePercentageRequirement>
            <PreTestScorePercentageRequirement>100</PreTestScorePercentageRequirement>
            <SpecificModulesRequired>false</SpecificModulesRequired>
            <testComplete>false</testComplete>
            <isPreTest>false</isPreTest>
            <isUsingAllQuestions>false</isUsingAllQuestions>
          </courseModuleSlideTestSettings>
          <CourseSlideEventNode>
            <CourseSlideEventNode>
              <_EventID>0</_EventID>
              <_markerPos>0</_markerPos>
              <_timePos>0</_timePos>
              <eventDisplayed>false</eventDisplayed>
              <_debugOutput />
              <courseSlideElement />
            </CourseSlideEventNode>
          </CourseSlideEventNode>
        </CourseModuleSlide>
        <CourseModuleSlide>
          <SlideID>1</SlideID>
          <SlideName>Hazard signs</SlideName>
          <SlideAudioClipString />
          <SlideVideoClipString />
          <SlideDuration>4</SlideDuration>
          <SlideCompleted>false</SlideCompleted>
          <courseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
          </courseModuleSlideBundleData>
          <courseModuleSlideTestSettings>
            <isTestQuestion>false</isTestQuestion>
            <QuestionID>-1</QuestionID>
            <randomQuestion>false</randomQuestion>
            <isFinalTest>false</isFinalTest>
            <QuestionCount>0</QuestionCount>
            <ScorePercentageRequirement>100</ScorePercentageRequirement>
            <PreTestScorePercentageRequirement>100</PreTestScorePercentageRequirement>
            <SpecificModulesRequired>false</SpecificModulesRequired>
            <testComplete>false</testComplete>
            <isPreTest>false</isPreTest>
            <isUsingAllQuestions>false</isUsingAllQuestions>
          </courseModuleSlideTestSettings>
          <CourseSlideEventNode>
            <CourseSlideEventNode>
              <_EventID>0</_EventID>
              <_markerPos>0</_markerPos>
              <_timePos>0</_timePos>
              <eventDisplayed>false</eventDisplayed>
              <_debugOutput />
              <courseSlideElement>
                <CourseSlideElement>
                  <_ElementID>0</_ElementID>
                  <_ElementType>0</_ElementType>
                  <_ElementName>Text 0</_ElementName>
                  <isVisible>true</isVisible>
                  <isLocked>false</isLocked>
                  <courseSlideElementText>
                    <languageID>0</languageID>
                    <textString>Know your signs</textString>
                    <colorR>0.1</colorR>
                    <colorG>0.1</colorG>
                    <colorB>0.1</colorB>
                    <colorA>1</colorA>
                    <fontIndex>0</fontIndex>
                    <fontWeight>-1</fontWeight>
                    <fontSize>90</fontSize>
                    <lineSpacing>1</lineSpacing>
                    <isBulletMode>false</isBulletMode>
                    <alignmentX>0</alignmentX>
                    <alignmentY>0</alignmentY>
                    <bestFit>false</bestFit>
                    <bestFitMin>0</bestFitMin>
                    <bestFitMax>0</bestFitMax>
                    <textOverflow>0</textOverflow>
                  </courseSlideElementText>
                  <courseSlideElementImage>
                    <languageID>0</languageID>
                    <imgLocation />
                    <colorR>1</colorR>
                    <colorG>1</colorG>
                    <colorB>1</colorB>
                    <colorA>1</colorA>
                    <isAspectLocked>false</isAspectLocked>
                    <pauseOnElement>false</pauseOnElement>
                    <interatableType>0</interatableType>
                    <customURL />
                  </courseSlideElementImage>
                  <courseSlideRectData>
                    <PosX>100</PosX>
                    <PosY>-80</PosY>
                    <Top>0</Top>
                    <Right>0</Right>
                    <Left>0</Left>
                    <Bottom>0</Bottom>
                    <Width>1500</Width>
                    <Height>200</Height>
                    <ScaleX>0.5</ScaleX>
                    <ScaleY>0.5</ScaleY>
                    <anchorMinX>0</anchorMinX>
                    <anchorMaxX>0</anchorMaxX>
                    <anchorMinY>1</anchorMinY>
                    <anchorMaxY>1</anchorMaxY>
                    <pivotX>0</pivotX>
                    <pivotY>1</pivotY>
                    <anchorID>0</anchorID>
                  </courseSlideRectData>
                </CourseSlideElement>
                <CourseSlideElement>
                  <_ElementID>1</_ElementID>
                  <_ElementType>1</_ElementType>
                  <_ElementName>Image 1</_ElementName>
                  <isVisible>true</isVisible>
                  <isLocked>false</isLocked>
                  <courseSlideElementText>
                    <languageID>0</languageID>
                    <textString />
                    <colorR>0</colorR>
                    <colorG>0</colorG>
                    <colorB>0</colorB>
                    <colorA>1</colorA>
                    <fontIndex>0</fontIndex>
                    <fontWeight>-1</fontWeight>
                    <fontSize>90</fontSize>
                    <lineSpacing>1</lineSpacing>
                    <isBulletMode>false</isBulletMode>
                    <alignmentX>0</alignmentX>
                    <alignmentY>0</alignmentY>
                    <bestFit>false</bestFit>
                    <bestFitMin>0</bestFitMin>
                    <bestFitMax>0</bestFitMax>
                    <textOverflow>0</textOverflow>
                  </courseSlideElementText>
                  <courseSlideElementImage>
                    <languageID>0</languageID>
                    <imgLocation>/images/sign.png</imgLocation>
                    <colorR>1</colorR>
                    <colorG>1</colorG>
                    <colorB>1</colorB>
                    <colorA>1</colorA>
                    <isAspectLocked>true</isAspectLocked>
                    <pauseOnElement>false</pauseOnElement>
                    <interatableType>0</interatableType>
                    <customURL />
                  </courseSlideElementImage>
                  <courseSlideRectData>
                    <PosX>100</PosX>
                    <PosY>-260</PosY>
                    <Top>0</Top>
                    <Right>0</Right>
                    <Left>0</Left>
                    <Bottom>0</Bottom>
                    <Width>300</Width>
                    <Height>300</Height>
                    <ScaleX>1</ScaleX>
                    <ScaleY>1</ScaleY>
                    <anchorMinX>0</anchorMinX>
                    <anchorMaxX>0</anchorMaxX>
                    <anchorMinY>1</anchorMinY>
                    <anchorMaxY>1</anchorMaxY>
                    <pivotX>0</pivotX>
                    <pivotY>1</pivotY>
                    <anchorID>0</anchorID>
                  </courseSlideRectData>
                </CourseSlideElement>
              </courseSlideElement>
            </CourseSlideEventNode>
          </CourseSlideEventNode>
        </CourseModuleSlide>
        <CourseModuleSlide>
          <SlideID>2</SlideID>
          <SlideName>Module test</SlideName>
          <SlideAudioClipString />
          <SlideVideoClipString />
          <SlideDuration>1</SlideDuration>
          <SlideCompleted>false</SlideCompleted>
          <courseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
          </courseModuleSlideBundleData>
          <courseModuleSlideTestSettings>
            <isTestQuestion>false</isTestQuestion>
            <QuestionID>-1</QuestionID>
            <randomQuestion>false</randomQuestion>
            <isFinalTest>true</isFinalTest>
            <QuestionCount>2</QuestionCount>
            <ScorePercentageRequirement>50</ScorePercentageRequirement>
            <PreTestScorePercentageRequirement>100</PreTestScorePercentageRequirement>
            <SpecificModulesRequired>false</SpecificModulesRequired>
            <testComplete>false</testComplete>
            <isPreTest>true</isPreTest>
            <isUsingAllQuestions>false</isUsingAllQuestions>
          </courseModuleSlideTestSettings>
          <CourseSlideEventNode>
            <CourseSlideEventNode>
              <_EventID>0</_EventID>
              <_markerPos>0</_markerPos>
              <_timePos>0</_timePos>
              <eventDisplayed>false</eventDisplayed>
              <_debugOutput />
              <courseSlideElement />
            </CourseSlideEventNode>
          </CourseSlideEventNode>
        </CourseModuleSlide>
      </ModuleSlides>
      <PreTestAvailable>true</PreTestAvailable>
      <PreTestPassed>false</PreTestPassed>
      <PreTestFailed>false</PreTestFailed>
      <ModuleAvailable>false</ModuleAvailable>
      <ModuleType>0</ModuleType>
    </CourseModule>
    <CourseModule>
      <CourseModuleID>2</CourseModuleID>
      <CourseModuleName>Final Test</CourseModuleName>
      <CourseModuleDescription>Three questions; two right answers pass.</CourseModuleDescription>
      <CourseModuleImage>/images/module3.png</CourseModuleImage>
      <CourseModuleMobileImage />
      <CourseModuleComplete>false</CourseModuleComplete>
      <ModuleSlides>
        <CourseModuleSlide>
          <SlideID>0</SlideID>
          <SlideName>Final test</SlideName>
          <SlideAudioClipString />
          <SlideVideoClipString />
          <SlideDuration>1</SlideDuration>
          <SlideCompleted>false</SlideCompleted>
          <courseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
            <CourseModuleSlideBundleData>
              <SlideBundleString />
              <SlideBundleAssetNameString />
            </CourseModuleSlideBundleData>
          </courseModuleSlideBundleData>
          <courseModuleSlideTestSettings>
            <isTestQuestion>false</isTestQuestion>
            <QuestionID>-1</QuestionID>
            <randomQuestion>false</randomQuestion>
            <isFinalTest>true</isFinalTest>
            <QuestionCount>3</QuestionCount>
            <ScorePercentageRequirement>60</ScorePercentageRequirement>
            <PreTestScorePercentageRequirement>100</PreTestScorePercentageRequirement>
            <SpecificModulesRequired>false</SpecificModulesRequired>
            <testComplete>false</testComplete>
            <isPreTest>false</isPreTest>
            <isUsingAllQuestions>false</isUsingAllQuestions>
          </courseModuleSlideTestSettings>
          <CourseSlideEventNode>
            <CourseSlideEventNode>
              <_EventID>0</_EventID>
              <_markerPos>0</_markerPos>
              <_timePos>0</_timePos>
              <eventDisplayed>false</eventDisplayed>
              <_debugOutput />
              <courseSlideElement />
            </CourseSlideEventNode>
          </CourseSlideEventNode>
        </CourseModuleSlide>
      </ModuleSlides>
      <PreTestAvailable>false</PreTestAvailable>
      <PreTestPassed>false</PreTestPassed>
      <PreTestFailed>false</PreTestFailed>
      <ModuleAvailable>false</ModuleAvailable>
      <ModuleType>2</ModuleType>
    </CourseModule>
  </courseModule>
  <courseTestModule>
    <CourseTestModule>
      <TestModuleID>0</TestModuleID>
      <TestModuleName>Introduction questions</TestModuleName>
      <TestModuleDescription>Review questions of module 1.</TestModuleDescription>
      <CourseTestItem>
        <CourseTestItem>
          <TestItemID>0</TestItemID>
          <TestItemName>Hazard</TestItemName>
          <CustomTestItemBundleLocation />
          <CustomTestItemBundleAssetName />
          <TestQuestionAudioClip>/audio/narration.wav</TestQuestionAudioClip>
          <TestQuestionAudioLoop>false</TestQuestionAudioLoop>
          <DifficultyLevel>0</DifficultyLevel>
          <Question>What is a hazard?</Question>
          <isMandatory>false</isMandatory>
          <QuestionImage>/images/question1.png</QuestionImage>
          <CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>0</AnswerID>
              <Answer>A safety poster</Answer>
              <CorrectAnswer>false</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>1</AnswerID>
              <Answer>Anything that can cause harm</Answer>
              <CorrectAnswer>true</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>2</AnswerID>
              <Answer>A lunch break</Answer>
              <CorrectAnswer>false</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
          </CourseTestItemAnswer>
          <CorrectResponse>Correct: Anything that can cause harm.</CorrectResponse>
          <IncorrectResponse>Not quite. The answer is: Anything that can cause harm.</IncorrectResponse>
          <QuestionAnsweredCorrect>false</QuestionAnsweredCorrect>
          <QuestionAnsweredID>0</QuestionAnsweredID>
        </CourseTestItem>
      </CourseTestItem>
    </CourseTestModule>
    <CourseTestModule>
      <TestModuleID>1</TestModuleID>
      <TestModuleName>Hazards questions</TestModuleName>
      <TestModuleDescription>Review questions of module 2.</TestModuleDescription>
      <CourseTestItem>
        <CourseTestItem>
          <TestItemID>0</TestItemID>
          <TestItemName>PPE</TestItemName>
          <CustomTestItemBundleLocation />
          <CustomTestItemBundleAssetName />
          <TestQuestionAudioClip />
          <TestQuestionAudioLoop>false</TestQuestionAudioLoop>
          <DifficultyLevel>0</DifficultyLevel>
          <Question>Which item is personal protective equipment?</Question>
          <isMandatory>false</isMandatory>
          <QuestionImage />
          <CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>0</AnswerID>
              <Answer>A coffee mug</Answer>
              <CorrectAnswer>false</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>1</AnswerID>
              <Answer>A hard hat</Answer>
              <CorrectAnswer>true</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>2</AnswerID>
              <Answer>A desk lamp</Answer>
              <CorrectAnswer>false</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
          </CourseTestItemAnswer>
          <CorrectResponse>Correct: A hard hat.</CorrectResponse>
          <IncorrectResponse>Not quite. The answer is: A hard hat.</IncorrectResponse>
          <QuestionAnsweredCorrect>false</QuestionAnsweredCorrect>
          <QuestionAnsweredID>0</QuestionAnsweredID>
        </CourseTestItem>
        <CourseTestItem>
          <TestItemID>1</TestItemID>
          <TestItemName>Spills</TestItemName>
          <CustomTestItemBundleLocation />
          <CustomTestItemBundleAssetName />
          <TestQuestionAudioClip />
          <TestQuestionAudioLoop>false</TestQuestionAudioLoop>
          <DifficultyLevel>0</DifficultyLevel>
          <Question>What do you do about a spill on the floor?</Question>
          <isMandatory>false</isMandatory>
          <QuestionImage />
          <CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>0</AnswerID>
              <Answer>Walk around it</Answer>
              <CorrectAnswer>false</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>1</AnswerID>
              <Answer>Mark it and report it</Answer>
              <CorrectAnswer>true</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>2</AnswerID>
              <Answer>Leave it to dry</Answer>
              <CorrectAnswer>false</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
          </CourseTestItemAnswer>
          <CorrectResponse>Correct: Mark it and report it.</CorrectResponse>
          <IncorrectResponse>Not quite. The answer is: Mark it and report it.</IncorrectResponse>
          <QuestionAnsweredCorrect>false</QuestionAnsweredCorrect>
          <QuestionAnsweredID>0</QuestionAnsweredID>
        </CourseTestItem>
      </CourseTestItem>
    </CourseTestModule>
    <CourseTestModule>
      <TestModuleID>2</TestModuleID>
      <TestModuleName>Final test questions</TestModuleName>
      <TestModuleDescription>Questions of the final test.</TestModuleDescription>
      <CourseTestItem>
        <CourseTestItem>
          <TestItemID>0</TestItemID>
          <TestItemName>Reporting</TestItemName>
          <CustomTestItemBundleLocation />
          <CustomTestItemBundleAssetName />
          <TestQuestionAudioClip />
          <TestQuestionAudioLoop>false</TestQuestionAudioLoop>
          <DifficultyLevel>0</DifficultyLevel>
          <Question>When should you report a hazard?</Question>
          <isMandatory>false</isMandatory>
          <QuestionImage />
          <CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>0</AnswerID>
              <Answer>At the end of the week</Answer>
              <CorrectAnswer>false</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>1</AnswerID>
              <Answer>Immediately</Answer>
              <CorrectAnswer>true</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>2</AnswerID>
              <Answer>Never</Answer>
              <CorrectAnswer>false</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
          </CourseTestItemAnswer>
          <CorrectResponse>Correct: Immediately.</CorrectResponse>
          <IncorrectResponse>Not quite. The answer is: Immediately.</IncorrectResponse>
          <QuestionAnsweredCorrect>false</QuestionAnsweredCorrect>
          <QuestionAnsweredID>0</QuestionAnsweredID>
        </CourseTestItem>
        <CourseTestItem>
          <TestItemID>1</TestItemID>
          <TestItemName>Forklifts</TestItemName>
          <CustomTestItemBundleLocation />
          <CustomTestItemBundleAssetName />
          <TestQuestionAudioClip />
          <TestQuestionAudioLoop>false</TestQuestionAudioLoop>
          <DifficultyLevel>0</DifficultyLevel>
          <Question>Who may operate a forklift?</Question>
          <isMandatory>false</isMandatory>
          <QuestionImage />
          <CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>0</AnswerID>
              <Answer>Anyone on shift</Answer>
              <CorrectAnswer>false</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>1</AnswerID>
              <Answer>Only trained and certified operators</Answer>
              <CorrectAnswer>true</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>2</AnswerID>
              <Answer>Visitors</Answer>
              <CorrectAnswer>false</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
          </CourseTestItemAnswer>
          <CorrectResponse>Correct: Only trained and certified operators.</CorrectResponse>
          <IncorrectResponse>Not quite. The answer is: Only trained and certified operators.</IncorrectResponse>
          <QuestionAnsweredCorrect>false</QuestionAnsweredCorrect>
          <QuestionAnsweredID>0</QuestionAnsweredID>
        </CourseTestItem>
        <CourseTestItem>
          <TestItemID>2</TestItemID>
          <TestItemName>Signs</TestItemName>
          <CustomTestItemBundleLocation />
          <CustomTestItemBundleAssetName />
          <TestQuestionAudioClip />
          <TestQuestionAudioLoop>false</TestQuestionAudioLoop>
          <DifficultyLevel>0</DifficultyLevel>
          <Question>What does a red sign with a bar usually mean?</Question>
          <isMandatory>false</isMandatory>
          <QuestionImage>/images/sign.png</QuestionImage>
          <CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>0</AnswerID>
              <Answer>Information</Answer>
              <CorrectAnswer>false</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>1</AnswerID>
              <Answer>Something is prohibited</Answer>
              <CorrectAnswer>true</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
            <CourseTestItemAnswer>
              <AnswerID>2</AnswerID>
              <Answer>Directions</Answer>
              <CorrectAnswer>false</CorrectAnswer>
              <FITB>false</FITB>
            </CourseTestItemAnswer>
          </CourseTestItemAnswer>
          <CorrectResponse>Correct: Something is prohibited.</CorrectResponse>
          <IncorrectResponse>Not quite. The answer is: Something is prohibited.</IncorrectResponse>
          <QuestionAnsweredCorrect>false</QuestionAnsweredCorrect>
          <QuestionAnsweredID>0</QuestionAnsweredID>
        </CourseTestItem>
      </CourseTestItem>
    </CourseTestModule>
  </courseTestModule>
</DataSet>